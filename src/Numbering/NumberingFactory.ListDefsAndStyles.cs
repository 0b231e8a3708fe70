/*
 * Builds the word, character and number lookup tables used for numbering detection, registers list
 * definitions, lists and styles, and resolves a style's formatting by walking its BasedOn chain.
 * The static tables are built on first access and then reused. The instance dictionaries
 * _listsDef, _lists and _styles are filled through the Add methods and CreateBuildInListDefs, and
 * every getter below reads them. Each style resolver starts at the named style and climbs to
 * parents while the parent id is present in _styles. It then falls back to the default style of
 * the requested type found by GetDefaultStyle, and finally to a fixed value. Font and colour
 * lookups also read _theme, and three resolvers cache their answers per style id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Symenex.IQ;
using System.Collections;
using System.Globalization;



namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingFactory
    {
        #region Properties

        /// <summary>
        /// Maps each lowercase letter to its 1-based place in the alphabet, for example 'c' to 3.
        /// The map is built once on first access. Keys are lowercase only, so an uppercase
        /// character finds no entry unless the caller lowers it first.
        /// </summary>
        public static Dictionary<char, int> DictionaryAlphaCharacters
        {
            get
            {
                if (_dictionaryAlphaCharacters == null)
                {
                    _dictionaryAlphaCharacters = new Dictionary<char, int>();
                    _dictionaryAlphaCharacters.Add('a', 1);
                    _dictionaryAlphaCharacters.Add('b', 2);
                    _dictionaryAlphaCharacters.Add('c', 3);
                    _dictionaryAlphaCharacters.Add('d', 4);
                    _dictionaryAlphaCharacters.Add('e', 5);
                    _dictionaryAlphaCharacters.Add('f', 6);
                    _dictionaryAlphaCharacters.Add('g', 7);
                    _dictionaryAlphaCharacters.Add('h', 8);
                    _dictionaryAlphaCharacters.Add('i', 9);
                    _dictionaryAlphaCharacters.Add('j', 10);
                    _dictionaryAlphaCharacters.Add('k', 11);
                    _dictionaryAlphaCharacters.Add('l', 12);
                    _dictionaryAlphaCharacters.Add('m', 13);
                    _dictionaryAlphaCharacters.Add('n', 14);
                    _dictionaryAlphaCharacters.Add('o', 15);
                    _dictionaryAlphaCharacters.Add('p', 16);
                    _dictionaryAlphaCharacters.Add('q', 17);
                    _dictionaryAlphaCharacters.Add('r', 18);
                    _dictionaryAlphaCharacters.Add('s', 19);
                    _dictionaryAlphaCharacters.Add('t', 20);
                    _dictionaryAlphaCharacters.Add('u', 21);
                    _dictionaryAlphaCharacters.Add('v', 22);
                    _dictionaryAlphaCharacters.Add('w', 23);
                    _dictionaryAlphaCharacters.Add('x', 24);
                    _dictionaryAlphaCharacters.Add('y', 25);
                    _dictionaryAlphaCharacters.Add('z', 26);
                }
                return _dictionaryAlphaCharacters;
            }
        }

        /// <summary>
        /// Copies the keys of DictionaryRomanNumbers once, on first access. Later changes to that
        /// dictionary do not reach this cached list.
        /// </summary>
        public static List<string> ListRomanNumbers
        {
            get
            {
                if (_listRomanNumbers == null)
                {
                    _listRomanNumbers = new List<string>();
                    foreach (KeyValuePair<string, int> valuePair in DictionaryRomanNumbers)
                    {
                        _listRomanNumbers.Add(valuePair.Key);
                    }
                }
                return _listRomanNumbers;
            }
        }

        /// <summary>
        /// Backed by _listOrdinalNumeric and filled once from the keys of
        /// DictionaryCardinalNumeric. Trace each of these getters by its property and source
        /// dictionary, not by the name of its backing field.
        /// </summary>
        public static List<string> ListCardinalNumeric
        {
            get
            {
                if (_listOrdinalNumeric == null)
                {
                    _listOrdinalNumeric = new List<string>();
                    foreach (KeyValuePair<string, int> valuePair in DictionaryCardinalNumeric)
                    {
                        _listOrdinalNumeric.Add(valuePair.Key);
                    }
                }
                return _listOrdinalNumeric;
            }
        }

        /// <summary>
        /// Backed by _listOrdinal and filled once from the keys of DictionaryCardinal, which
        /// CardinalAtoms reads through LoadAtoms.
        /// </summary>
        public static List<string> ListCardinal
        {
            get
            {
                if (_listOrdinal == null)
                {
                    _listOrdinal = new List<string>();
                    foreach (KeyValuePair<string, int> valuePair in DictionaryCardinal)
                    {
                        _listOrdinal.Add(valuePair.Key);
                    }
                }
                return _listOrdinal;
            }
        }

        /// <summary>
        /// Backed by _listCardinal and filled once from the keys of DictionaryOrdinal, which
        /// OrdinalAtoms reads through LoadAtoms.
        /// </summary>
        public static List<string> ListOrdinal
        {
            get
            {
                if (_listCardinal == null)
                {
                    _listCardinal = new List<string>();
                    foreach (KeyValuePair<string, int> valuePair in DictionaryOrdinal)
                    {
                        _listCardinal.Add(valuePair.Key);
                    }
                }
                return _listCardinal;
            }
        }

        /// <summary>
        /// Holds the 26 letter keys of DictionaryAlphaCharacters, copied once on first access.
        /// </summary>
        public static List<char> ListAlphaCharacters
        {
            get
            {
                if (_listAlphaCharacters == null)
                {
                    _listAlphaCharacters = new List<char>();
                    foreach (KeyValuePair<char, int> valuePair in DictionaryAlphaCharacters)
                    {
                        _listAlphaCharacters.Add(valuePair.Key);
                    }
                }
                return _listAlphaCharacters;
            }
        }

        /// <summary>
        /// Used as a set: the keys are characters and every value is null, so callers test
        /// membership with Contains. A boxed char key only equals a char argument, so a
        /// one-character string never matches. Hashtable.Add throws on a repeated key, so every
        /// entry here must be distinct.
        /// </summary>
        public static Hashtable CharactersExcluded
        {
            get
            {
                if (_hashtableCharactersExcluded == null)
                {
                    _hashtableCharactersExcluded = new Hashtable();
                    _hashtableCharactersExcluded.Add(DocumentIQ.QUOTE, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.QUOTE_DBL_Q_OPEN, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.QUOTE_DBL_Q_CLOSE, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.QUOTE_DBL_OPEN, null);
                    _hashtableCharactersExcluded.Add('@', null);
                    _hashtableCharactersExcluded.Add('&', null);
                    _hashtableCharactersExcluded.Add('%', null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.PUND, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.EURO, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.YEN, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.USDOLLAR, null);
                    _hashtableCharactersExcluded.Add(DocumentIQ.COMA, null);
                    _hashtableCharactersExcluded.Add('=', null);
                    _hashtableCharactersExcluded.Add('+', null);
                    _hashtableCharactersExcluded.Add(';', null);
                    _hashtableCharactersExcluded.Add('<', null);
                    _hashtableCharactersExcluded.Add('>', null);
                    _hashtableCharactersExcluded.Add(':', null);
                    _hashtableCharactersExcluded.Add('/', null);
                }
                return _hashtableCharactersExcluded;
            }
        }

        /// <summary>
        /// Built into _hashtableOrdinalAtoms from ListCardinal via LoadAtoms, then extended with
        /// "millionth" and "billionth". The Contains checks are needed because Hashtable.Add throws
        /// when LoadAtoms has already placed the same key.
        /// </summary>
        public static Hashtable CardinalAtoms
        {
            get
            {
                if (_hashtableOrdinalAtoms == null)
                {
                    _hashtableOrdinalAtoms = new Hashtable();
                    LoadAtoms(_hashtableOrdinalAtoms, NumberingFactory.ListCardinal);
                    if (!_hashtableOrdinalAtoms.Contains("millionth"))
                    {
                        _hashtableOrdinalAtoms.Add("millionth", null);
                    }
                     if (!_hashtableOrdinalAtoms.Contains("billionth"))
                    {
                        _hashtableOrdinalAtoms.Add("billionth", null);
                    }
                }
               

                return _hashtableOrdinalAtoms;
            }
        }

        /// <summary>
        /// Built once into _hashtableOrdinalNumericAtoms from ListCardinalNumeric via LoadAtoms,
        /// with nothing added afterwards.
        /// </summary>
        public static Hashtable CardinalNumericAtoms
        {
            get
            {
                if (_hashtableOrdinalNumericAtoms == null)
                {
                    _hashtableOrdinalNumericAtoms = new Hashtable();
                    LoadAtoms(_hashtableOrdinalNumericAtoms, NumberingFactory.ListCardinalNumeric);
                }
                return _hashtableOrdinalNumericAtoms;
            }
        }

        /// <summary>
        /// Built into _hashtableCardinalAtoms from ListOrdinal via LoadAtoms, then extended with
        /// "million" and "billion" only when they are absent, since Add would throw on a duplicate.
        /// </summary>
        public static Hashtable OrdinalAtoms
        {
            get
            {
                if (_hashtableCardinalAtoms == null)
                {
                    _hashtableCardinalAtoms = new Hashtable();
                    LoadAtoms(_hashtableCardinalAtoms, NumberingFactory.ListOrdinal);
                    if (!_hashtableCardinalAtoms.Contains("million"))
                    {
                        _hashtableCardinalAtoms.Add("million", null);
                    }
                    if (!_hashtableCardinalAtoms.Contains("billion"))
                    {
                        _hashtableCardinalAtoms.Add("billion", null);
                    }
                }
                return _hashtableCardinalAtoms;
            }
        }

        /// <summary>
        /// A set of lowercase tokens with null values. Hashtable's default key comparison is exact
        /// and case-sensitive, so a caller must lower-case a word before looking it up. That is
        /// also why the dotted and undotted forms of am and pm are listed separately.
        /// </summary>
        public static Hashtable WordsExcluded
        {
            get
            {
                if (_hashtableWordsExcluded == null)
                {
                    _hashtableWordsExcluded = new Hashtable();
                    _hashtableWordsExcluded.Add("business", null);
                    _hashtableWordsExcluded.Add("weeks", null);
                    _hashtableWordsExcluded.Add("days", null);
                    _hashtableWordsExcluded.Add("minutes", null);
                    _hashtableWordsExcluded.Add("hours", null);
                    _hashtableWordsExcluded.Add("mg", null);
                    _hashtableWordsExcluded.Add("jan", null);
                    _hashtableWordsExcluded.Add("feb", null);
                    _hashtableWordsExcluded.Add("march", null);
                    _hashtableWordsExcluded.Add("april", null);
                    _hashtableWordsExcluded.Add("may", null);
                    _hashtableWordsExcluded.Add("june", null);
                    _hashtableWordsExcluded.Add("july", null);
                    _hashtableWordsExcluded.Add("aug", null);
                    _hashtableWordsExcluded.Add("sept", null);
                    _hashtableWordsExcluded.Add("oct", null);
                    _hashtableWordsExcluded.Add("nov", null);
                    _hashtableWordsExcluded.Add("dec", null);
                    _hashtableWordsExcluded.Add("calendar", null);
                    _hashtableWordsExcluded.Add("months", null);
                    _hashtableWordsExcluded.Add("years", null);
                    _hashtableWordsExcluded.Add("percent", null);
                    _hashtableWordsExcluded.Add("per", null);
                    _hashtableWordsExcluded.Add("cents", null);
                    _hashtableWordsExcluded.Add("aud", null);
                    _hashtableWordsExcluded.Add("cad", null);
                    _hashtableWordsExcluded.Add("chf", null);
                    _hashtableWordsExcluded.Add("dublin", null);
                    _hashtableWordsExcluded.Add("eur", null);
                    _hashtableWordsExcluded.Add("gbp", null);
                    _hashtableWordsExcluded.Add("inr", null);
                    _hashtableWordsExcluded.Add("jpy", null);
                    _hashtableWordsExcluded.Add("nzd", null);
                    _hashtableWordsExcluded.Add("usd", null);
                    _hashtableWordsExcluded.Add("zar", null);
                    _hashtableWordsExcluded.Add("am", null);
                    _hashtableWordsExcluded.Add("a.m.", null);
                    _hashtableWordsExcluded.Add("pm", null);
                    _hashtableWordsExcluded.Add("p.m.", null);
                    _hashtableWordsExcluded.Add("e-mail", null);
                    _hashtableWordsExcluded.Add("p.m", null);
                    _hashtableWordsExcluded.Add("a.m", null);

                }
                return _hashtableWordsExcluded;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Inserts or replaces by ListDefId, so a second definition with the same id silently
        /// replaces the first.
        /// </summary>
        public void AddListDef(ListDef listDef)
        {
            if (_listsDef.ContainsKey(listDef.ListDefId))
            {
                _listsDef[listDef.ListDefId] = listDef;
            }
            else
            {
                _listsDef.Add(listDef.ListDefId, listDef);
            }
        }

        /// <summary>
        /// Inserts or replaces by NumId. Only the List object is stored; the ListDef it names
        /// through AbstractNumId is looked up later, in GetLevelRestart.
        /// </summary>
        public void AddList(List list)
        {
            if (_lists.ContainsKey(list.NumId))
            {
                _lists[list.NumId] = list;

            }
            else
            {
                _lists.Add(list.NumId, list);
            }

        }

        /// <summary>
        /// Inserts or replaces by StyleId. Add all styles before calling GetFontEffect,
        /// GetFontStyle or GetFontUnderlineStyle: those cache by id, and this method does not clear
        /// their caches.
        /// </summary>
        public void AddStyle(Style style)
        {
            if (_styles.ContainsKey(style.StyleId))
            {
                _styles[style.StyleId] = style;
            }
            else
            {
                _styles.Add(style.StyleId, style);
            }

        }


        /// <summary>
        /// Defines three nine-level list definitions and one list for each. It uses _lists.Add,
        /// which throws if a list with the same NumId is already present, so it must run once,
        /// before any AddList call registers those ids. In a level's lvlText, %n stands for the
        /// current number of level n-1 (the levels are keyed "0" to "8"), formatted with that
        /// level's numFmt.
        /// </summary>
        private void CreateBuildInListDefs()
        {
            #region Numbering Def
            // This is all default. The user API will assume that any dynamic lists have a default ListDef. We create here the default ListDef.

            AddListListDefLevel("NumberDefault", "0", "decimal", "%1)");
            // As an example, level "1" with lowerLetter and "%2)" shows its second item as "b)",
            // and level "3" with decimal and "(%4)" shows its first item as "(1)".
            AddListListDefLevel("NumberDefault", "1", "lowerLetter", "%2)");
            AddListListDefLevel("NumberDefault", "2", "lowerRoman", "%3)");
            AddListListDefLevel("NumberDefault", "3", "decimal", "(%4)");
            AddListListDefLevel("NumberDefault", "4", "lowerLetter", "(%5)");
            AddListListDefLevel("NumberDefault", "5", "lowerRoman", "(%6)");
            AddListListDefLevel("NumberDefault", "6", "decimal", "%7.");
            AddListListDefLevel("NumberDefault", "7", "lowerLetter", "%8.");
            AddListListDefLevel("NumberDefault", "8", "lowerRoman", "%9.");
            // The list is linked to the definition of the same name only through AbstractNumId.
            // GetLevelRestart follows that link and returns nothing when the definition is
            // missing.
            List myList = new List("NumberDefault");
            myList.AbstractNumId = "NumberDefault";
            _lists.Add(myList.NumId, myList);
            #endregion

            #region Outline Def
            // For a first item at each depth, these levels give I., A., 1., a), (1), (a), (i), (a)
            // and (i).
            AddListListDefLevel("OutlineDefault", "0", "upperRoman", "%1.");
            AddListListDefLevel("OutlineDefault", "1", "upperLetter", "%2.");
            AddListListDefLevel("OutlineDefault", "2", "decimal", "%3.");
            AddListListDefLevel("OutlineDefault", "3", "lowerLetter", "%4)");
            AddListListDefLevel("OutlineDefault", "4", "decimal", "(%5)");
            AddListListDefLevel("OutlineDefault", "5", "lowerLetter", "(%6)");
            AddListListDefLevel("OutlineDefault", "6", "lowerRoman", "(%7)");
            AddListListDefLevel("OutlineDefault", "7", "lowerLetter", "(%8)");
            AddListListDefLevel("OutlineDefault", "8", "lowerRoman", "(%9)");
            myList = new List("OutlineDefault");
            myList.AbstractNumId = "OutlineDefault";
            _lists.Add(myList.NumId, myList);
            #endregion

            #region Legal Def
            // Each legal level repeats the numbers of every level above it. For example, the third
            // item of level "2", under item 1 of level "1" and item 2 of level "0", renders as
            // "2.1.3.".
            AddListListDefLevel("LegalDefault", "0", "decimal", "%1.");
            AddListListDefLevel("LegalDefault", "1", "decimal", "%1.%2.");
            AddListListDefLevel("LegalDefault", "2", "decimal", "%1.%2.%3.");
            AddListListDefLevel("LegalDefault", "3", "decimal", "%1.%2.%3.%4.");
            AddListListDefLevel("LegalDefault", "4", "decimal", "%1.%2.%3.%4.%5.");
            AddListListDefLevel("LegalDefault", "5", "decimal", "%1.%2.%3.%4.%5.%6.");
            AddListListDefLevel("LegalDefault", "6", "decimal", "%1.%2.%3.%4.%5.%6.%7.");
            AddListListDefLevel("LegalDefault", "7", "decimal", "%1.%2.%3.%4.%5.%6.%7.%8.");
            AddListListDefLevel("LegalDefault", "8", "decimal", "%1.%2.%3.%4.%5.%6.%7.%8.%9.");
            myList = new List("LegalDefault");
            myList.AbstractNumId = "LegalDefault";
            _lists.Add(myList.NumId, myList);
            #endregion
        }
        /// <summary>
        /// Will add a new ListLevel to the ListDef specified by abstractNumId, or create a new one with that name.
        /// </summary>
        /// <returns>Returns a reference to the abstractNum with the new Level</returns>
        private ListDef AddListListDefLevel(string abstractNumId, string ilvl, string nfc, string lvlText)
        {
            // Creates the definition on first use and then always resets its Name to
            // abstractNumId.
            ListDef listDef = null;
            if (!_listsDef.ContainsKey(abstractNumId))
            {
                _listsDef.Add(abstractNumId, NumberingFactory.CreateListDef(abstractNumId));
            }
            listDef = _listsDef[abstractNumId];
            listDef.Name = abstractNumId;
            // Replacing an existing level installs a fresh ListLevel from CreateListLevel. Any
            // other property the old level carried, such as LvlRestart, is lost.
            if (!listDef.Levels.ContainsKey(ilvl))
            {
                listDef.AddLevel(NumberingFactory.CreateListLevel(ilvl, nfc, lvlText));
            }
            else
            {
                listDef.Levels[ilvl] = NumberingFactory.CreateListLevel(ilvl, nfc, lvlText);
            }
            return listDef;
        }

        private static ListDef CreateListDef(string abstractNumId)
        {
            return new ListDef(abstractNumId);
        }

        /// <summary>
        /// Only NumFmt and LvlText are set; every other ListLevel property keeps the value the
        /// constructor gives it.
        /// </summary>
        private static ListLevel CreateListLevel(string ilvl, string nfc, string lvlText)
        {
            ListLevel listLevel = new ListLevel(ilvl);
            listLevel.NumFmt = nfc;
            listLevel.LvlText = lvlText;
            return listLevel;
        }


        /// <summary>
        /// Searches all styles for a custom style name and returns its values for specific attribute.
        /// </summary>
        public eFontEffect GetFontEffect(string stringStyleId, eStyleType styleType)
        {

            // Null is mapped to the empty id, so null and "" share one cache entry, the one
            // resolved from the default style.
            if (stringStyleId == null)
                stringStyleId = string.Empty;

            // First look in cash dictionary
            if (_fontEffects.ContainsKey(stringStyleId))
            {
                // The cache key is the style id alone, not styleType. Whatever was first stored
                // for an id is returned for every later styleType.
                return _fontEffects[stringStyleId];
            }
            // For the empty id only the default style's own FontEffect is used. There is no
            // BasedOn walk and no reset handling.
            if (stringStyleId == string.Empty)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                if (defaultStyle != null)
                {
                    _fontEffects[stringStyleId] = defaultStyle.FontEffect;
                }
                else
                {
                    _fontEffects[stringStyleId] = eFontEffect.None;
                }

            }
            else
            {
                eFontEffect fontEffect = eFontEffect.None;
                // An id missing from _styles resolves to None, and that None is cached.
                if (_styles.ContainsKey(stringStyleId))
                {

                    // Records, per flag, the first on-or-off decision met while walking from the
                    // style toward its ancestors. It lives for this one call only, and a nearer
                    // style's decision always overrides anything an ancestor adds later.
                    Dictionary<eFontEffect, bool> dictionaryForceValue = new Dictionary<eFontEffect, bool>();
                    Style style = _styles[stringStyleId];
                    // The style's own flags are OR'd in first. EFontEffect then turns off any flag
                    // already decided as off.
                    fontEffect |= style.FontEffect;
                    fontEffect = EFontEffect(style, dictionaryForceValue, fontEffect);
                    // The walk ends at an empty BasedOn or at a parent id that is not in _styles.
                    while ((!string.IsNullOrEmpty(style.BasedOn)) && (_styles.ContainsKey(style.BasedOn)))
                    {
                        style = _styles[style.BasedOn];
                        fontEffect |= style.FontEffect;
                        fontEffect = EFontEffect(style, dictionaryForceValue, fontEffect);
                    }
                }

                // Only the non-empty path caches the combined walk result. The empty path cached
                // its value above.
                _fontEffects[stringStyleId] = fontEffect;
            }
            return _fontEffects[stringStyleId];
        }

        /// <summary>
        /// Runs three passes per style. First, a flag this style resets becomes decided-off unless
        /// already decided. Second, every decided flag is forced into fontEffect: cleared if off,
        /// set if on. Third, any undecided flag now set becomes decided-on. As an example, a child
        /// that resets Bold under a parent with Bold gives a result without Bold. A child with Bold
        /// under a parent that resets Bold keeps Bold.
        /// </summary>
        private static eFontEffect EFontEffect(Style style, Dictionary<eFontEffect, bool> dictionaryForceValue, eFontEffect fontEffect)
        {
            // Pass one runs before pass three, so a style that both sets and resets the same
            // undecided flag ends with that flag off.
            foreach (var effectToReset in style.FontEffectResetToOff.Keys)
            {
                if (!dictionaryForceValue.ContainsKey((eFontEffect)effectToReset))
                {
                    dictionaryForceValue[(eFontEffect)effectToReset] = false;
                }
            }
            // Pass two undoes bits that the caller just OR'd in from an ancestor when a nearer
            // style had already decided them.
            foreach (eFontEffect fontEffectForced in dictionaryForceValue.Keys)
            {
                if (!dictionaryForceValue[fontEffectForced])
                {
                    fontEffect = (eFontEffect)((int)fontEffect & ~((int)fontEffectForced));
                }
                else
                {
                    fontEffect |= fontEffectForced;
                }
            }
            // Pass three locks in what is on after this style, so a later ancestor's reset cannot
            // turn it off.
            foreach (var item in Enum.GetValues(typeof(eFontEffect)))
            {
                if (!dictionaryForceValue.ContainsKey((eFontEffect)item))
                {
                    if ((fontEffect & (eFontEffect)item) == (eFontEffect)item)
                    {
                        dictionaryForceValue[(eFontEffect)item] = true;
                    }
                }
            }
            return fontEffect;
        }

        /// <summary>
        /// Searches all styles for a custom style name and returns its values for specific attribute.
        /// </summary>
        public eFontStyle GetFontStyle(string stringStyleId, eStyleType styleType)
        {

            // Null becomes "", and the cache and the default-style branch then behave as in
            // GetFontEffect.
            if (stringStyleId == null)
                stringStyleId = string.Empty;

            // First look in cash dictionary
            if (_fontStyles.ContainsKey(stringStyleId))
            {
                return _fontStyles[stringStyleId];
            }
            // The empty id takes the default style's FontStyle as it stands. When no default style
            // of this type exists, the result is Regular.
            if (stringStyleId == string.Empty)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                if (defaultStyle != null)
                {
                    _fontStyles[stringStyleId] = defaultStyle.FontStyle;
                }
                else
                {
                    _fontStyles[stringStyleId] = eFontStyle.Regular;
                }

            }
            else
            {
                // Starts from Regular; an unknown id is cached as Regular.
                eFontStyle fontStyle = eFontStyle.Regular;
                if (_styles.ContainsKey(stringStyleId))
                {

                    Dictionary<eFontStyle, bool> dictionaryForceValue = new Dictionary<eFontStyle, bool>();
                    Style style = _styles[stringStyleId];

                    // Each style in the chain is OR'd in and then passed through EFontStyle, so a
                    // nearer style's reset or set wins over its ancestors.
                    fontStyle |= style.FontStyle;
                    fontStyle = EFontStyle(style, dictionaryForceValue, fontStyle);
                    while ((!string.IsNullOrEmpty(style.BasedOn)) && (_styles.ContainsKey(style.BasedOn)))
                    {
                        style = _styles[style.BasedOn];
                        fontStyle |= style.FontStyle;
                        fontStyle = EFontStyle(style, dictionaryForceValue, fontStyle);
                    }
                }

                _fontStyles[stringStyleId] = fontStyle;
            }
            return _fontStyles[stringStyleId];
        }



        /// <summary>
        /// Uses the same three passes as EFontEffect, applied to eFontStyle and each style's
        /// FontStyleResetToOff keys. A flag decided by a nearer style keeps that decision, and a
        /// style that both sets and resets a flag ends with it off.
        /// </summary>
        private static eFontStyle EFontStyle(Style style, Dictionary<eFontStyle, bool> dictionaryForceValue, eFontStyle fontStyle)
        {
            foreach (var effectToReset in style.FontStyleResetToOff.Keys)
            {
                if (!dictionaryForceValue.ContainsKey((eFontStyle)effectToReset))
                {
                    dictionaryForceValue[(eFontStyle)effectToReset] = false;
                }
            }
            foreach (eFontStyle fontEffectForced in dictionaryForceValue.Keys)
            {
                if (!dictionaryForceValue[fontEffectForced])
                {
                    fontStyle = (eFontStyle)((int)fontStyle & ~((int)fontEffectForced));
                }
                else
                {
                    fontStyle |= fontEffectForced;
                }
            }
            foreach (var item in Enum.GetValues(typeof(eFontStyle)))
            {
                if (!dictionaryForceValue.ContainsKey((eFontStyle)item))
                {
                    if ((fontStyle & (eFontStyle)item) == (eFontStyle)item)
                    {
                        dictionaryForceValue[(eFontStyle)item] = true;
                    }
                }
            }
            return fontStyle;
        }

        /// <summary>
        /// Searches all styles for a custom style name and returns its values for specific attribute.
        /// </summary>
        public eFontUnderlineStyle GetFontUnderlineStyle(string stringStyleId, eStyleType styleType)
        {
            // Null becomes "", which shares the default-style cache entry.
            if (stringStyleId == null)
                stringStyleId = string.Empty;

            // First look in cash dictionary
            if (_fontUnderlineStyles.ContainsKey(stringStyleId))
            {
                return _fontUnderlineStyles[stringStyleId];
            }
            // The empty id takes the default style's FontUnderlineStyle directly, Undefined
            // included.
            if (stringStyleId == string.Empty)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                if (defaultStyle != null)
                {
                    _fontUnderlineStyles[stringStyleId] = defaultStyle.FontUnderlineStyle;
                }
                else
                {
                    _fontUnderlineStyles[stringStyleId] = eFontUnderlineStyle.None;
                }

            }
            else
            {
                // When no style in the chain defines an underline, the result is None.
                eFontUnderlineStyle fontUnderlineStyle = eFontUnderlineStyle.None;
                if (_styles.ContainsKey(stringStyleId))
                {
                    Style style = _styles[stringStyleId];
                    // Undefined means "inherit from the parent". Unlike flags, the underline is a
                    // single value, so the nearest defined one wins outright.
                    if (style.FontUnderlineStyle != eFontUnderlineStyle.Undefined)
                    {
                        fontUnderlineStyle = style.FontUnderlineStyle;
                    }
                    // The loop re-tests the current style's value, so it stops at the first style
                    // that defines an underline. There is no reset handling here.
                    while ((style.FontUnderlineStyle == eFontUnderlineStyle.Undefined) && (!string.IsNullOrEmpty(style.BasedOn)) && (_styles.ContainsKey(style.BasedOn)))
                    {
                        style = _styles[style.BasedOn];
                        if (style.FontUnderlineStyle != eFontUnderlineStyle.Undefined)
                        {
                            fontUnderlineStyle = style.FontUnderlineStyle;
                        }
                    }
                }

                _fontUnderlineStyles[stringStyleId] = fontUnderlineStyle;
            }
            return _fontUnderlineStyles[stringStyleId];
        }

        /// <summary>
        /// Returns the first style, in the dictionary's enumeration order, whose Default is "1" and
        /// whose Type equals the name of styleType, compared ignoring case. When several styles
        /// qualify, only the first one found is used.
        /// </summary>
        private static Style GetDefaultStyle(Dictionary<string, Style> stylesByName,
                                             eStyleType styleType)
        {
            foreach (KeyValuePair<string, Style> styleKeyValuePair in stylesByName)
            {
                if ((!string.IsNullOrEmpty(styleKeyValuePair.Value.Default))
                    && (string.Compare(styleKeyValuePair.Value.Default, "1", StringComparison.OrdinalIgnoreCase) == 0)
                    && (string.Compare(styleKeyValuePair.Value.Type, styleType.ToString(), StringComparison.OrdinalIgnoreCase) == 0))
                {
                    return styleKeyValuePair.Value;
                }

            }
            return null;
        }

        /// <summary>
        /// A null stringStyleId is not mapped to "" here, and Dictionary.ContainsKey throws
        /// ArgumentNullException on null. The same holds for GetFontColor, GetFontHighlight,
        /// GetIndent and GetJustification.
        /// </summary>
        public FontIQ GetFont(string stringStyleId, eStyleType styleType)
        {
            FontIQ fontIQ = null;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                // GetFont(FontIQ) always returns a new object, so the walk stops at the first
                // style with any Font, even if that font resolves to no names.
                if (style.Font != null)
                {
                    fontIQ = GetFont(style.Font);
                }

                while ((fontIQ == null) && (!string.IsNullOrEmpty(style.BasedOn)) && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (style.Font != null)
                    {
                        fontIQ = GetFont(style.Font);
                    }
                }
            }

            // Falls back to the default style of the requested type only when no style in the
            // chain carries a Font.
            if (fontIQ == null)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                if ((defaultStyle != null) && (defaultStyle.Font != null))
                {
                    fontIQ = GetFont(defaultStyle.Font);
                }
            }

            // GetFontFromDocDefaults always yields an object, so this method never returns null.
            if (fontIQ == null)
            {
                fontIQ = GetFontFromDocDefaults();
            }

            return fontIQ;
        }

        /// <summary>
        /// Copies each of the four script slots. A slot whose theme is Unknown keeps its explicit
        /// name; otherwise the name comes from the theme, and may be null when the theme lacks it.
        /// </summary>
        private FontIQ GetFont(FontIQ font)
        {
            FontIQ fontIQ = new FontIQ();
            fontIQ.Ascii = font.AsciiTheme == FontIQ.EFontClassificationTheme.Unknown ? font.Ascii : GetFontNameFromTheme(font.AsciiTheme);
            fontIQ.HAnsi = font.HAnsiTheme == FontIQ.EFontClassificationTheme.Unknown ? font.HAnsi : GetFontNameFromTheme(font.HAnsiTheme);
            fontIQ.EastAsia = font.EastAsiaTheme == FontIQ.EFontClassificationTheme.Unknown ? font.EastAsia : GetFontNameFromTheme(font.EastAsiaTheme);
            fontIQ.CS = font.CSTheme == FontIQ.EFontClassificationTheme.Unknown ? font.CS : GetFontNameFromTheme(font.CSTheme);
            return fontIQ;
        }

        /// <summary>
        /// Returns a new FontIQ with only its constructor defaults, so each caller gets its own
        /// instance.
        /// </summary>
        private FontIQ GetFontFromDocDefaults()
        {
            FontIQ fontIQ = new FontIQ();
            return fontIQ;
        }

        /// <summary>
        /// Only the Ascii slot is consulted. The result is "" when that slot is null or empty.
        /// </summary>
        public string GetFontName(FontIQ fontIQ, char charToProcess)
        {
            if (!string.IsNullOrEmpty(fontIQ.Ascii))
            {
                return fontIQ.Ascii;
            }
            return string.Empty;
        }

        /// <summary>
        /// The typeface of the theme's major or minor font: "latin" for Ascii and HAnsi, "ea" for
        /// EastAsia, "cs" for Bidi. Null when the theme has none.
        /// </summary>
        private string GetFontNameFromTheme(FontIQ.EFontClassificationTheme fontTheme)
        {
            // Depends on the enum's declaration order: members declared before MinorEastAsia count
            // as Major and all others as Minor.
            EFontRange fontRange = fontTheme < FontIQ.EFontClassificationTheme.MinorEastAsia ? EFontRange.Major : EFontRange.Minor;
            string name = fontTheme.ToString().EndsWith("EastAsia") ? "ea" : fontTheme.ToString().EndsWith("Bidi") ? "cs" : "latin";
            ThemeFontIQ themeFont;
            // Returns null when there is no theme, when the range is missing, or when the range
            // has no entry for the script key.
            if (_theme == null || !_theme.Fonts.ContainsKey(fontRange) || !_theme.Fonts[fontRange].TryGetValue(name, out themeFont))
            {
                return null;
            }
            return themeFont.Typeface;
        }

        /// <summary>
        /// The walk continues past styles whose Color resolves to "". When nothing resolves,
        /// GetDefaultColor supplies the value, so the result is never empty.
        /// </summary>
        public string GetFontColor(string stringStyleId, eStyleType styleType)
        {
            string color = string.Empty;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                if (style.Color != null)
                {
                    color = GetFontColor(style.Color);
                }

                // A Color that gives nothing usable ("") lets the walk go on to the parent. When
                // none gives one, the default colour is used.
                while ((string.IsNullOrEmpty(color)) && (!string.IsNullOrEmpty(style.BasedOn)) && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (style.Color != null)
                    {
                        color = GetFontColor(style.Color);
                    }
                }
            }
            if (string.IsNullOrEmpty(color))
            {
                color = GetDefaultColor();
            }
            return color;
        }

        private string GetDefaultColor()
        {
            // A fixed six-digit hex colour with no leading '#', in the same form
            // GetFontColor(ColorIQ) returns.
            return "808DA0";
        }

        /// <summary>
        /// Val when it is a colour; else the theme colour named by ThemeColor (Word's text1,
        /// background1, text2, background2 are the theme's dk1, lt1, dk2, lt2), with ThemeTint and
        /// ThemeShade applied per channel; else "".
        /// </summary>
        private string GetFontColor(ColorIQ colorIQ)
        {
            // "auto" counts as no explicit colour, so it falls through to the theme colour or,
            // failing that, to the caller's fallback.
            if (!string.IsNullOrEmpty(colorIQ.Val) && colorIQ.Val != "auto")
            {
                return colorIQ.Val;
            }
            ThemeColor themeColor;
            // The string replacements map Word's names to the theme keys, for example "text1" to
            // "dk1" and "background2" to "lt2". Names already in theme form pass through
            // unchanged.
            if (colorIQ.ThemeColor == null || _theme == null || !_theme.Colors.TryGetValue(colorIQ.ThemeColor.Replace("text", "dk").Replace("background", "lt"), out themeColor))
            {
                return string.Empty;
            }
            // A system colour carries its value in LastClr.
            string value = string.IsNullOrEmpty(themeColor.LastClr) ? themeColor.Value : themeColor.LastClr;
            string color = string.Empty;
            // Reads three two-digit hex channels from the first six characters, so the value must
            // have at least six hex digits or Substring or Convert will throw.
            for (int i = 0; i < 6; i += 2)
            {
                int channel = Convert.ToInt32(value.Substring(i, 2), 16);
                if (!string.IsNullOrEmpty(colorIQ.ThemeTint))
                {
                    // Tint moves a channel toward 255 using integer arithmetic. For example,
                    // channel 0x40 with tint "80" gives 255 - 191*128/255 = 255 - 95 = 160, which
                    // is A0.
                    channel = 255 - (255 - channel) * Convert.ToInt32(colorIQ.ThemeTint, 16) / 255;
                }
                if (!string.IsNullOrEmpty(colorIQ.ThemeShade))
                {
                    // Shade is applied after tint and scales the channel toward 0. For example,
                    // channel 200 with shade "80" gives 200*128/255 = 100, which is 64 in hex.
                    channel = channel * Convert.ToInt32(colorIQ.ThemeShade, 16) / 255;
                }
                // Each channel is written as two uppercase hex digits, so the result is always six
                // characters long.
                color += channel.ToString("X2");
            }
            return color;
        }

        public string GetFontHighlight(string stringStyleId, eStyleType styleType)
        {
            string color = string.Empty;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                if (!string.IsNullOrEmpty(style.Highlight))
                {
                    color = style.Highlight;
                }

                // The nearest style with a non-empty Highlight wins.
                while ((string.IsNullOrEmpty(color)) && (!string.IsNullOrEmpty(style.BasedOn)) && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (!string.IsNullOrEmpty(style.Highlight))
                    {
                        color = style.Highlight;
                    }
                }
            }

            // When neither the style nor any ancestor sets a highlight, the default style's value
            // is used as it stands.
            if (string.IsNullOrEmpty(color))
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                // The result may still be null or empty if the default sets no highlight.
                if (defaultStyle != null)
                {
                    color = defaultStyle.Highlight;
                }
            }
            return color;
        }


        /// <summary>
        /// float.MinValue marks "not yet found", so an explicit IndLeft of 0 still counts as found.
        /// </summary>
        public float GetIndent(string stringStyleId, eStyleType styleType)
        {
            float indent = float.MinValue;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                if (!string.IsNullOrEmpty(style.IndLeft))
                {
                    // When TryParse fails it writes 0 to indent. An unparseable IndLeft therefore
                    // counts as 0 and ends the walk.
                    Single.TryParse(style.IndLeft, out indent);
                }

                while ((indent == float.MinValue)
                    && (!string.IsNullOrEmpty(style.BasedOn)) 
                    && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (!string.IsNullOrEmpty(style.IndLeft))
                    {
                        Single.TryParse(style.IndLeft, out indent);
                    }
                }
            }

            // This runs when no style in the chain set IndLeft. With no default style of this
            // type, the indent is 0, as for a default style that sets none.
            if (indent == float.MinValue)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                Single.TryParse(defaultStyle != null ? defaultStyle.IndLeft : null, out indent);
            }

            // The result combines three separately resolved values. For example, IndLeft "720"
            // with hanging "360" and no first line gives 720 + 0 - 360 = 360.
            return indent + GetFirstLine(stringStyleId, styleType) - GetIndHanging(stringStyleId, styleType);
        }

        /// <summary>
        /// Here 0 is the "unset" marker, so an explicit FirstLine of "0" on the named style lets
        /// the walk continue to its parents.
        /// </summary>
        private float GetFirstLine(string stringStyleId, eStyleType styleType)
        {
            float firstLine = 0F;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                if (!string.IsNullOrEmpty(style.FirstLine))
                {
                    float.TryParse(style.FirstLine, out firstLine);
                }

                while ((firstLine == 0F)
                    && (!string.IsNullOrEmpty(style.BasedOn))
                    && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (!string.IsNullOrEmpty(style.FirstLine))
                    {
                        Single.TryParse(style.FirstLine, out firstLine);
                        // The walk stops at the first ancestor with any FirstLine text, even one
                        // that parses to 0. A 0 result then still falls through to the default
                        // style below.
                        break;
                    }
                }
            }

            // With no default style, TryParse(null) fails and firstLine stays 0.
            if (firstLine == 0F)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                Single.TryParse(defaultStyle != null ? defaultStyle.FirstLine : null, out firstLine);
            }

            return firstLine;
        }


        /// <summary>
        /// Uses the same rules as GetFirstLine: 0 means unset, the walk stops at the first ancestor
        /// with text, and a 0 result takes the default style's value.
        /// </summary>
        private float GetIndHanging(string stringStyleId, eStyleType styleType)
        {
            float indHanging = 0F;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                if (!string.IsNullOrEmpty(style.IndHanging))
                {
                    float.TryParse(style.IndHanging, out indHanging);
                }

                while ((indHanging == 0F)
                    && (!string.IsNullOrEmpty(style.BasedOn))
                    && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (!string.IsNullOrEmpty(style.IndHanging))
                    {
                        Single.TryParse(style.IndHanging, out indHanging);
                        break;
                    }
                }
            }

            if (indHanging == 0F)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                // With no default style, or one without IndHanging, the result is 0, and GetIndent
                // subtracts nothing.
                Single.TryParse(defaultStyle != null ? defaultStyle.IndHanging : null, out indHanging);
            }

            return indHanging;
        }

        public eJustfication GetJustification(string stringStyleId, eStyleType styleType)
        {
            eJustfication justification = eJustfication.Unknown;
            if (_styles.ContainsKey(stringStyleId))
            {
                Style style = _styles[stringStyleId];
                if (!string.IsNullOrEmpty(style.Justification))
                {
                    // The parse ignores case but requires a member name of eJustfication. Any
                    // other non-empty text makes Enum.Parse throw ArgumentException.
                    justification = (eJustfication)Enum.Parse(typeof(eJustfication), style.Justification, true);
                }

                // A value that parses to Unknown lets the walk continue, the same as an empty one.
                while ((justification == eJustfication.Unknown)
                    && (!string.IsNullOrEmpty(style.BasedOn))
                    && (_styles.ContainsKey(style.BasedOn)))
                {
                    style = _styles[style.BasedOn];
                    if (!string.IsNullOrEmpty(style.Justification))
                    {
                        justification = (eJustfication)Enum.Parse(typeof(eJustfication), style.Justification, true);
                    }
                }
            }

            // With no usable value anywhere in the chain and no default style setting one, Unknown
            // is returned.
            if (justification == eJustfication.Unknown)
            {
                Style defaultStyle = GetDefaultStyle(this._styles, styleType);
                if ((defaultStyle != null) && (!string.IsNullOrEmpty(defaultStyle.Justification)))
                {
                    justification = (eJustfication)Enum.Parse(typeof(eJustfication), defaultStyle.Justification, true);
                }
            }

            return justification;
        }


        /// <summary>
        /// Gets a dictionnary for all lists
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetAllLevelRestart()
        {
            // Contains one entry per registered list, keyed by NumId. The keys come from _lists,
            // so Add never meets a duplicate.
            Dictionary<string, Dictionary<string, string>> allLevelRestart = new Dictionary<string, Dictionary<string, string>>();

            foreach (var list in _lists)
            {
                allLevelRestart.Add(list.Key, GetLevelRestart(list.Key));
            }
            return allLevelRestart;
        }

        /// <summary>
        /// Gets a dictionnary for all lists
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetAllLevelOverrite()
        {
            // Lists without Override get a fresh empty dictionary, so every NumId appears in the
            // result.
            Dictionary<string, Dictionary<string, string>> allLevelOverride = new Dictionary<string, Dictionary<string, string>>();

            foreach (var list in _lists)
            {
                if (list.Value.Override)
                {
                    // Stores the list's own LevelStartOverride object, not a copy, so changes made
                    // through the result show up in the list.
                    allLevelOverride[list.Key] = list.Value.LevelStartOverride;
                }
                else
                {
                    allLevelOverride[list.Key] = new Dictionary<string, string>();
                }

            }
            return allLevelOverride;
        }

        /// <summary>
        /// Gets a dictionnary for LvlRestart
        /// </summary>
        public Dictionary<string, string> GetLevelRestart(string numId)
        {
            // An unknown numId, or a list whose AbstractNumId names no definition, yields an empty
            // dictionary.
            Dictionary<string, string> levelRestart = new Dictionary<string, string>();

            if (_lists.ContainsKey(numId))
            {
                List list = _lists[numId];
                if (!_listsDef.ContainsKey(list.AbstractNumId))
                {
                    return levelRestart;
                }
                ListDef listDef = _listsDef[list.AbstractNumId];
                // Only level keys "0" to "8" are examined; any other keys in Levels are ignored.
                for (int loop = 0; loop < 9; loop++)
                {
                    string key = loop.ToString(CultureInfo.InvariantCulture);
                    if (listDef.Levels.ContainsKey(key))
                    {
                        ListLevel me = listDef.Levels[loop.ToString(CultureInfo.InvariantCulture)];
                        if (!String.IsNullOrEmpty(me.LvlRestart))
                        {
                            // LvlRestart holds a 1-based level number, and it is stored 0-based to
                            // match the level keys. For example, level "2" with LvlRestart "1"
                            // becomes the entry "2" to "0". Text that is not an integer makes
                            // Convert.ToInt32 throw.
                            levelRestart.Add(loop.ToString(CultureInfo.InvariantCulture), (Convert.ToInt32(me.LvlRestart) - 1).ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            return levelRestart;
        }
        #endregion
    }
}
