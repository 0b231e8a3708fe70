/*
 * Supplies static string checks that callers combine to recognise marker-like text: length tests,
 * whether the characters between the first and last are all one repeated character, and whether
 * edge or inner characters fall in an exclusion set or an inclusion set. Both sets come from the
 * IncompleteItemExclusions and IncompleteItemInclusions settings side filters when present, and
 * from built-in defaults otherwise. Each set is built on its first read and then cached in a
 * static field, so later changes to the settings are not seen. Most checks need non-null text, and
 * the edge checks also need at least one character.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Symenex.IQ.Build.IncompleteItems
{
    public class IncompleteItemMarkerParser
    {
        /// <summary>
        /// Default exclusion characters, used only when the settings hold no exclusion list.
        /// </summary>
        private static char[] _exclusionList = new char[] { '.', ',', '-', '[', '{', '(', ']', '}', ')', '/', '\\', '"', '!', ';', ':', '\t', '\'' };
        private static char[] _inclusionList = new char[] { '•', '?', '\u0095' };

        /// <summary>
        /// Null until the first ExclusionList read, and never reset afterwards.
        /// </summary>
        private static char[] _exclusions = null;
        private static char[] _inclusions = null;

        public static char[] ExclusionList
        {
            get
            {
                if (_exclusions == null)
                {
                    if (DataObjectIQ.SideFilters.ContainsKey(eSideFilterType.Settings) &&
                        DataObjectIQ.SideFilters[eSideFilterType.Settings].ContainsKey(@"IncompleteItemExclusions") &&
                        DataObjectIQ.SideFilters[eSideFilterType.Settings][@"IncompleteItemExclusions"].ContainsKey(eSideFilterTriggersCollectionType.List))
                    {
                        // Each entry is a string array whose first element is a decimal character
                        // code, so an entry of "46" becomes '.'. A stored object of another type
                        // yields an empty list and so an empty set, which excludes nothing. A
                        // non-numeric code makes Convert.ToInt32 throw.
                        object exclusions = DataObjectIQ.SideFilters[eSideFilterType.Settings][@"IncompleteItemExclusions"][eSideFilterTriggersCollectionType.List];
                        var exclusionsList = exclusions as List<string[]> ?? new List<string[]>();
                        _exclusions = new char[exclusionsList.Count];
                        var i = 0;
                        foreach (var se in exclusionsList)
                        {
                            _exclusions[i] = (char)Convert.ToInt32(se[0]);
                            i++;
                        }
                    }
                    else
                    {
                        _exclusions = _exclusionList;
                    }
                }
                return _exclusions;
            }
        }

        public static char[] InclusionList
        {
            get
            {
                if (_inclusions == null)
                {
                    if (DataObjectIQ.SideFilters.ContainsKey(eSideFilterType.Settings) &&
                        DataObjectIQ.SideFilters[eSideFilterType.Settings].ContainsKey(@"IncompleteItemInclusions") &&
                        DataObjectIQ.SideFilters[eSideFilterType.Settings][@"IncompleteItemInclusions"].ContainsKey(eSideFilterTriggersCollectionType.List))
                    {
                        // Parsed the same way as the exclusion entries above.
                        object inclusions = DataObjectIQ.SideFilters[eSideFilterType.Settings][@"IncompleteItemInclusions"][eSideFilterTriggersCollectionType.List];
                        var inclusionsList = inclusions as List<string[]> ?? new List<string[]>();
                        _inclusions = new char[inclusionsList.Count];
                        var i = 0;
                        foreach (var se in inclusionsList)
                        {
                            _inclusions[i] = (char)Convert.ToInt32(se[0]);
                            i++;
                        }
                    }
                    else
                    {
                        _inclusions = _inclusionList;
                    }
                }
                return _inclusions;
            }
        }

        /// <summary>
        /// Shortest text the between-characters checks accept: one leading character, one trailing
        /// character and at least two inner ones.
        /// </summary>
        private const int MinRepeatableLength = 4;

        public static bool ThereAreMoreThanTwoCharacters(string text)
        {
            if (text.Length <= 2)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For example "•___" gives true, "•_ _" gives false because its tail mixes underscores and
        /// spaces, and a one-character text gives false.
        /// </summary>
        public static bool AllCharactersAfterTheFirstOneAreEitherUnderscoresOrSpaces(string text)
        {
            if (text.Length > 1)
            {
                string textAfterTheFirstCharacter = text.Substring(1, text.Length - 1);
                if (textAfterTheFirstCharacter[0] == ' ' || textAfterTheFirstCharacter[0] == '_')
                {
                    if (AllCharactersAreTheSame(textAfterTheFirstCharacter))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The caller must pass at least two characters; the public callers guard this with
        /// MinRepeatableLength.
        /// </summary>
        private static string GetTextInBetweenTheFirstAndLastCharacter(string text)
        {
            return text.Substring(1, text.Length - 2);
        }

        /// <summary>
        /// For a one-character text the first and the last character are the same one. With the
        /// default set, "(___)" gives true. Empty text throws.
        /// </summary>
        public static bool FirstAndLastCharacterAreExcludedCharacters(string text)
        {
            char firstChar = text[0];
            char lastChar = text[text.Length - 1];

            if (firstChar.ToString().IndexOfAny(ExclusionList) != -1 && lastChar.ToString().IndexOfAny(ExclusionList) != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Texts shorter than four characters return false, so "(_)" fails even though its inner
        /// character is not excluded.
        /// </summary>
        public static bool CharactersInBetweenAreNotExcludedCharacters(string text)
        {
            if (text.Length >= MinRepeatableLength)
            {
                string textInBetween = GetTextInBetweenTheFirstAndLastCharacter(text);
                return !ThereAreExcludedCharacters(textInBetween);
            }
            return false;
        }

        public static bool CharactersInBetweenAreTheSame(string text)
        {
            if (text.Length >= MinRepeatableLength)
            {
                string textInBetween = GetTextInBetweenTheFirstAndLastCharacter(text);
                return AllCharactersAreTheSame(textInBetween);
            }

            return false;
        }

        /// <summary>
        /// Null, empty and one-character texts all give false.
        /// </summary>
        public static bool FirstAndLastCharacterAreNotTheSame(string text)
        {
            return !string.IsNullOrEmpty(text)
                   && text[0] != text[text.Length - 1];
        }

        /// <summary>
        /// An empty text counts as not uniform, so callers get false for an empty middle or tail.
        /// </summary>
        public static bool AllCharactersAreTheSame(string pattern)
        {
            if (!pattern.Any())
            {
                return false;
            }

            var firstCharacter = pattern[0];
            return pattern.All(character => character == firstCharacter);
        }

        public static bool ThereAreExcludedCharacters(string pattern)
        {
            return !(pattern.IndexOfAny(ExclusionList) == -1);
        }

        /// <summary>
        /// Reads InclusionList, so the first call may load the set from the settings and cache it.
        /// </summary>
        public static bool InclusionCharacter(char marker)
        {
            return InclusionList.Contains(marker);
        }
    }
}
