using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingFactory
    {
        /// <summary>
        /// Lookup tables are static and start null, so every instance shares one copy once they are
        /// filled; code must not read them before they are built.
        /// </summary>
        private static Dictionary<String, int> _dictionaryRomanNumbers = null;
        private static Dictionary<String, int> _dictionaryOrdinal = null;
        private static Dictionary<String, int> _dictionaryCardinalDashed = null;
        private static Dictionary<String, int> _dictionaryOrdinalNumeric = null;
        private static Dictionary<String, int> _dictionaryCardinal = null;

        /// <summary>
        /// Keyed by Char rather than String, so letter numbering is looked up one character at a
        /// time.
        /// </summary>
        private static Dictionary<Char, int> _dictionaryAlphaCharacters = null;

        private static List<String> _listRomanNumbers = null;
        /// <summary>
        /// Each dictionary is paired with a list of the same kind; the list keeps the order of the
        /// entries, which a dictionary does not guarantee.
        /// </summary>
        private static List<String> _listOrdinal = null;  //Primeiro, Segundo  etc
        private static List<String> _listOrdinalNumeric = null;
        private static List<String> _listCardinal = null;  //Um, Dois  etc

        private static List<Char> _listAlphaCharacters = null;

        /// <summary>
        /// Hashtable returns null for a missing key instead of throwing, so lookups here can test
        /// membership without ContainsKey.
        /// </summary>
        private static Hashtable _hashtableCharactersExcluded = null;

        private static Hashtable _hashtableOrdinalAtoms = null;
        private static Hashtable _hashtableOrdinalNumericAtoms = null;
        private static Hashtable _hashtableCardinalAtoms = null;
        /// <summary>
        /// Theme is per instance, unlike the static tables, and stays null until the setter is
        /// called.
        /// </summary>
        private ThemeIQ _theme = null;
        private static Hashtable _hashtableWordsExcluded = null;
        private static Hashtable _hashtableReferenceKeywords = null;

        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public NumberingFactory()
        {
            //Cria definições de listas padrões
            CreateBuildInListDefs();
        }

        #endregion

        #region Propriedades

        public ThemeIQ Theme
        {
            get { return _theme; }
            set { _theme = value; }
        }

        /// <summary>
        /// Lower-case roman numerals from "i" = 1 to "m" = 1000, added in counting order, so
        /// ListRomanNumbers[0] is "i". Built on the first get; later gets return the same instance.
        /// </summary>
        public static Dictionary<string, int> DictionaryRomanNumbers
        {
            get
            {
                if (_dictionaryRomanNumbers == null)
                {
                    int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
                    string[] numerals = { "m", "cm", "d", "cd", "c", "xc", "l", "xl", "x", "ix", "v", "iv", "i" };

                    _dictionaryRomanNumbers = new Dictionary<string, int>();
                    for (int number = 1; number <= 1000; number++)
                    {
                        // Greedy conversion: take the largest value that still fits, e.g. 49 is "xl" + "ix".
                        string roman = string.Empty;
                        int rest = number;
                        for (int i = 0; i < values.Length; i++)
                        {
                            while (rest >= values[i])
                            {
                                roman += numerals[i];
                                rest -= values[i];
                            }
                        }
                        _dictionaryRomanNumbers.Add(roman, number);
                    }
                }
                return _dictionaryRomanNumbers;
            }
        }

        /// <summary>
        /// Numeric ordinals from "1st" = 1 to "1000th" = 1000, lower-case, in counting order, as
        /// used by AlphaNumeric numbering patterns; a value of 1 is read as a restart. Built on the
        /// first get; later gets return the same instance. Cross-named like its siblings: it fills
        /// _dictionaryOrdinalNumeric.
        /// </summary>
        public static Dictionary<string, int> DictionaryCardinalNumeric
        {
            get
            {
                if (_dictionaryOrdinalNumeric == null)
                {
                    _dictionaryOrdinalNumeric = new Dictionary<string, int>();
                    for (int number = 1; number <= 1000; number++)
                    {
                        // 11, 12 and 13 (also 111, 212, …) take "th"; otherwise the last digit decides.
                        string suffix = "th";
                        if (number % 100 < 11 || number % 100 > 13)
                        {
                            switch (number % 10)
                            {
                                case 1: suffix = "st"; break;
                                case 2: suffix = "nd"; break;
                                case 3: suffix = "rd"; break;
                            }
                        }
                        _dictionaryOrdinalNumeric.Add(number.ToString(CultureInfo.InvariantCulture) + suffix, number);
                    }
                }
                return _dictionaryOrdinalNumeric;
            }
        }

        /// <summary>
        /// Built-in list definitions are added here by the constructor, so replacing this
        /// dictionary through the setter drops them.
        /// </summary>
        private Dictionary<String, ListDef> _listsDef = new Dictionary<string, ListDef>();

        /// <summary>
        /// Listas construídas
        /// </summary>
        public Dictionary<String, ListDef> ListsDef
        {
            get { return _listsDef; }
            set { _listsDef = value; }
        }


        private Dictionary<String, List> _lists = new Dictionary<string, List>();

        /// <summary>
        /// Listas construídas
        /// </summary>
        public Dictionary<String, List> Lists
        {
            get { return _lists; }
            set { _lists = value; }
        }

        private Dictionary<String, Style> _styles = new Dictionary<string, Style>();

        /// <summary>
        /// Estilos construídos
        /// </summary>
        public Dictionary<String, Style> Styles
        {
            get { return _styles; }
            set { _styles = value; }
        }

        /// <summary>
        /// Efeitos de fonte possíveis
        /// </summary>
        private readonly Dictionary<String, eFontEffect> _fontEffects = new Dictionary<String, eFontEffect>();
        /// <summary>
        /// Estilos de fonte possíveis
        /// </summary>
        private readonly Dictionary<String, eFontStyle> _fontStyles = new Dictionary<String, eFontStyle>();
        /// <summary>
        /// Estilos de sublinhado de fonte possíveis
        /// </summary>
        private readonly Dictionary<String, eFontUnderlineStyle> _fontUnderlineStyles = new Dictionary<String, eFontUnderlineStyle>();

        #endregion
    }
}
