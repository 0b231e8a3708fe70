using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Symenex.IQ.Build.Numbering
{
	/// <summary>
	/// Builds the numbering pattern for a list based on the levels requested.
	/// Returns the full numbering text for the list pattern.
	/// </summary>
	public partial class NumberingFactory
	{
		public static string NAME_LIST_TYPED_CENTERED = "MsEE_CENTERED_";

		/// <summary>
		/// Returns "" when the id is unknown. levelsRequested is filled in as a side effect, the
		/// same as in GetTextPattern.
		/// </summary>
		public string GetTextPatternByAbstractNumId(string abstractNumId, SortedList<string, string[]> levelsRequested)
		{
			// This method is used to preview.
			string textPattern = string.Empty;

			if (_listsDef.ContainsKey(abstractNumId))
			{
				ListDef listDef = (ListDef)_listsDef[abstractNumId];
				textPattern = GetTextPattern(listDef, levelsRequested);
			}

			return textPattern;
		}

		public string GetTextPatternByNumId(string numId, SortedList<string, string[]> levelsRequested)
		{
			// This method is used to preview and to build the letter's signature.
			string textPattern = string.Empty;

			if (_lists.ContainsKey(numId))
			{
				List list = (List)_lists[numId];

				if (_listsDef.ContainsKey(list.AbstractNumId))
				{
					ListDef listDef = (ListDef)_listsDef[list.AbstractNumId];
					textPattern = GetTextPattern(listDef, levelsRequested);
				}
			}

			return textPattern;
		}

		public string GetTextPatternByListName(string name, SortedList<string, string[]> levelsRequested)
		{
			string textPattern = string.Empty;

			foreach (KeyValuePair<string, ListDef> kvp in _listsDef)
			{
				// The name match is ordinal and case-sensitive.
				if (string.CompareOrdinal(kvp.Value.Name, name) == 0)
				{
					textPattern = GetTextPattern(kvp.Value, levelsRequested);
					break;
				}
			}

			// The text pattern isn't found so the name of a style might have been passed by callers in error.
			// Try to see if the passed value is actually a Style name and find the associated list. If both are
			// retrieved, attempt to retrieve the text pattern for the list.
			if (string.IsNullOrEmpty(textPattern))
			{
				string numberingId = GetNumIdByStyleId(name);
				textPattern = GetTextPatternByNumId(numberingId, levelsRequested);
            }

			return textPattern;
		}

		public string GetTextPatternByStyleId(string styleId, SortedList<string, string[]> levelsRequested)
		{
			// This method is used to build the letter's signature.
			string textPattern = string.Empty;
			string ilfo = string.Empty;

			if (_styles.ContainsKey(styleId))
			{
				Style style = (Style)_styles[styleId];
                ilfo = style.Ilfo;

				// If no Ilfo is available, get it from the hierarchy until we reach the root (no BasedOn available) or we find it.
				while (string.IsNullOrEmpty(ilfo))
				{
					if (string.IsNullOrEmpty(style.BasedOn) || !_styles.ContainsKey(style.BasedOn))
						break;

					style = (Style)_styles[style.BasedOn];
					ilfo = style.Ilfo;
				}

				if (!string.IsNullOrEmpty(ilfo))
				{
					textPattern = GetTextPatternByNumId(ilfo, levelsRequested);
				}
			}

			return textPattern;
		}

		/// <summary>
		/// Always returns a non-empty level, falling back to "0" when neither the style nor its
		/// ancestors set one.
		/// </summary>
		public string GetLevelByStyleId(string styleId)
		{
			// This method is used to apply list formatting on anything other than sections
			string ilfo = string.Empty;
			string level = string.Empty;

			if (_styles.ContainsKey(styleId))
			{
				Style style = (Style)_styles[styleId];

				// Get Ilfo
				ilfo = style.Ilfo;

				// Get Level
				level = style.Ilvl;

				// If no Ilfo is available, get it from the hierarchy until we reach the root (no BasedOn available) or we find it.
				while (string.IsNullOrEmpty(ilfo))
				{
					if (string.IsNullOrEmpty(style.BasedOn) || !_styles.ContainsKey(style.BasedOn))
						break;

					style = (Style)_styles[style.BasedOn];

					// Get Ilfo
					ilfo = style.Ilfo;

					// Get Level if not set.  If a child level is not set, it should default to zero
					if (string.IsNullOrEmpty(level))
						level = style.Ilvl;
				}

				// Default the level to zero if not set and ilfo is set
				if (string.IsNullOrEmpty(level) && !string.IsNullOrEmpty(ilfo))
					level = "0";
			}

			//Return level, if we have it
			if (!string.IsNullOrEmpty(level))
				return level;

			// Default to zero if not found
			return "0";
		}

		public string GetNumIdByStyleId(string styleId)
		{
			// This method is used to apply list formatting to sections
			string ilfo = string.Empty;

			if (_styles.ContainsKey(styleId))
			{
				Style style = (Style)_styles[styleId];

				// Get Ilfo
				ilfo = style.Ilfo;

				// If no Ilfo is available, get it from the hierarchy until we reach the root (no BasedOn available) or we find it.
				while (string.IsNullOrEmpty(ilfo))
				{
					if (string.IsNullOrEmpty(style.BasedOn) || !_styles.ContainsKey(style.BasedOn))
						break;

					style = (Style)_styles[style.BasedOn];

					// Get Ilfo
					ilfo = style.Ilfo;
				}
			}

			return ilfo;
		}

		public string GetListIdByStyleId(string styleId)
		{
			string ilfo = string.Empty;
			string abstractNumId = string.Empty;

			if (_styles.ContainsKey(styleId))
			{
				Style style = (Style)_styles[styleId];

				// Get Ilfo
				ilfo = style.Ilfo;

				// If no Ilfo is available, get it from the hierarchy until we reach the root (no BasedOn available) or we find it.
				while (string.IsNullOrEmpty(ilfo))
				{
					if (string.IsNullOrEmpty(style.BasedOn) || !_styles.ContainsKey(style.BasedOn))
						break;

					style = (Style)_styles[style.BasedOn];

					// Get Ilfo
					ilfo = style.Ilfo;
				}
			}

			if (!string.IsNullOrEmpty(ilfo) && _lists.ContainsKey(ilfo))
			{
				abstractNumId = _lists[ilfo].AbstractNumId;
			}

			return abstractNumId;
		}

		/// <summary>
		/// Works on the raw attribute strings. FirstLine is added to IndLeft, so IndLeft "720" with
		/// FirstLine "-360" gives "360". Without FirstLine, IndLeft is returned as is. It returns
		/// "" when the list, the definition or the level is not found. Convert.ToSingle and
		/// ToString both use the current culture.
		/// </summary>
		public string GetLeftIndentByIlfoAndIlvl(string stringIlfo, string stringIlvl)
		{
			// This method is used to detect a sequential list (alpha outline within numeric outline)
			string leftIndent = string.Empty;

			if (!string.IsNullOrEmpty(stringIlfo) && _lists.ContainsKey(stringIlfo))
			{
				string abstractNumId = _lists[stringIlfo].AbstractNumId;

				if (!string.IsNullOrEmpty(abstractNumId) && _listsDef.ContainsKey(abstractNumId) && _listsDef[abstractNumId].Levels.ContainsKey(stringIlvl))
				{
					ListLevel listLevel = _listsDef[abstractNumId].Levels[stringIlvl];

					if (!string.IsNullOrEmpty(listLevel.FirstLine))
					{
						// If FirstLine is positive then first line is indented and the Left Indent is greater than zero.  If FirstLine is negative then it is an outdent and the Left Indent will be zero.
						leftIndent = (Convert.ToSingle(listLevel.FirstLine) + Convert.ToSingle(listLevel.IndLeft)).ToString();
					}
					else if (!string.IsNullOrEmpty(listLevel.Hanging))
					{
						// If Handing is positive then first line is outdented.  In this case, FirstLine should be set but we'll account for it.
						leftIndent = listLevel.IndLeft;
					}
					else
					{
						leftIndent = listLevel.IndLeft;
					}
				}
			}

			return leftIndent;
		}

		public float GetLeftIndentByIlfoAndIlvlInPoints(string stringIlfo, int intIlvl)
		{
			string leftInchesText = GetLeftIndentByIlfoAndIlvl(stringIlfo, intIlvl.ToString(CultureInfo.InvariantCulture));
			float leftInches = float.MinValue;
			float.TryParse(leftInchesText, out leftInches);
			// Dividing by 20 turns twentieths of a point into points, so "720" gives 36. If
			// TryParse fails it sets the value to 0, and the result is then 0.
			return leftInches/ (float)20;
		}

		/// <summary>
		/// Also accepts an abstract id. _lists is checked first, so an id present in both maps
		/// resolves through the list. Unknown ids give "".
		/// </summary>
		public string GetAbstractNumIdByNumId(string numId)
		{
			if (_lists.ContainsKey(numId))
			{
				List list = (List)_lists[numId];
				return list.AbstractNumId;
			}
			else if (_listsDef.ContainsKey(numId))
			{
				return numId;
			}

			return string.Empty;
		}

		public string GetAbstractNumIdByNumName(string numName)
		{
			foreach (var kvp in _listsDef)
			{
				if (kvp.Value.Name == numName)
				{
					return kvp.Key;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns the first list that uses the definition, in the dictionary's enumeration order,
		/// so when several lists share it the choice is not fixed.
		/// </summary>
		public string GetNumIdByAbstractNumId(string abstractNumId)
		{
			foreach (var kvp in _lists)
			{
				if (kvp.Value.AbstractNumId == abstractNumId)
				{
					return kvp.Key;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Fills each requested level's numbering text from its LvlText template and returns the
		/// text of the last level that was processed. It writes back into levelsRequested: the
		/// Pattern slot holds the level's own rendered number and the Text slot holds its finished
		/// text. Later levels read the Pattern slot of earlier levels, so levels must be handled in
		/// ascending order, which the SortedList gives for single-digit keys.
		/// </summary>
		private static string GetTextPattern(ListDef listDef, SortedList<string, string[]> levelsRequested)
		{
			string textPattern = string.Empty;
			// This array is indexed by the requested level number (Convert.ToInt32 of the key), so
			// it relies on key "n" sitting at position n in levelsRequested. For example, keys
			// "0","1","2" work, but keys "1","2" alone would leave the slot looked up for level
			// "1" unfilled.
			Tuple<eNumberingPatternType, ListLevel, int>[] listTypesAndLevels = new Tuple<eNumberingPatternType, ListLevel, int>[levelsRequested.Count];

			// For each Level requested to include...
			for (int intRequestedLevelIndex = 0; intRequestedLevelIndex < levelsRequested.Count; intRequestedLevelIndex++)
			{
				// Get the String value of the requested level.
				string stringRequestedLevel = levelsRequested.Keys[intRequestedLevelIndex];
				// Get the Int value of the index in the level's collection for the requested level.
				int intRequestedLevelElementIndex = int.Parse(levelsRequested.Values[intRequestedLevelIndex][(int)eRequestedLevelMap.Index]);

				// If the actual index is not -1 and the levels requested does have the level...
				if (intRequestedLevelElementIndex >= 0 && listDef.Levels.ContainsKey(stringRequestedLevel))
				{
					// Get the actual level.
					ListLevel listLevel = (ListLevel)listDef.Levels[stringRequestedLevel];
					// Get the numbering text pattern for the level.
					var numberingType = listLevel.NumberStyle;
					// Keep track of the list type and level.
					listTypesAndLevels[intRequestedLevelIndex] = new Tuple<eNumberingPatternType, ListLevel, int>(numberingType, listLevel, intRequestedLevelElementIndex);
					// Get the numbering template pattern for the level.
					string textPatternTemplate = listLevel.LvlText;
					// Detect the requested levels referenced within the text pattern template.
					List<string[]> textDrivenRequestedLevels = GetTextDrivenRequestedLevels(textPatternTemplate);

					// For each text driven requested level...
					for (int intTextDrivenRequestedLevelIndex = 0; intTextDrivenRequestedLevelIndex < textDrivenRequestedLevels.Count; intTextDrivenRequestedLevelIndex++)
					{
						// Placeholders are 1-based while level keys are 0-based. For example, "%1"
						// refers to level "0", so in "%1.%2" on level "1" the "%2" is the level
						// itself.
						string textDrivenRequestedLevel = (Convert.ToInt32(textDrivenRequestedLevels[intTextDrivenRequestedLevelIndex][(int)eRequestedLevelTextMap.Level]) - 1).ToString(CultureInfo.InvariantCulture);

						// If it isn't the same level as the one that's being processed...
						if (stringRequestedLevel != textDrivenRequestedLevel)
						{
							// If the requested levels collection has the text driven level...
							if (levelsRequested.ContainsKey(textDrivenRequestedLevel) && listTypesAndLevels[Convert.ToInt32(textDrivenRequestedLevel)] != null)
							{
								// If the list types for the two are the same.
                                if ((listTypesAndLevels[Convert.ToInt32(textDrivenRequestedLevel)].Item1 == numberingType) || (((listTypesAndLevels[Convert.ToInt32(textDrivenRequestedLevel)].Item1 & eNumberingPatternType.Roman) != eNumberingPatternType.Roman)))
								{
									textDrivenRequestedLevels[intTextDrivenRequestedLevelIndex][(int)eRequestedLevelTextMap.LevelPattern] = levelsRequested[textDrivenRequestedLevel][(int)eRequestedLevelMap.Pattern];
								}
								// List types are different.  Ensure the same case as the base.
								else
								{
									// A copy of the index is taken so GetPattern's ref increment
									// cannot change the stored tuple.
									int textPatternIndex = listTypesAndLevels[Convert.ToInt32(textDrivenRequestedLevel)].Item3;
									textDrivenRequestedLevels[intTextDrivenRequestedLevelIndex][(int)eRequestedLevelTextMap.LevelPattern] = GetPattern(numberingType, listTypesAndLevels[Convert.ToInt32(textDrivenRequestedLevel)].Item2, ref textPatternIndex);
								}
							}
						}
						// It is the same level that's being processed so use the pattern for the requested level.
						else
						{
							// GetPattern may add Start to intRequestedLevelElementIndex through
							// the ref parameter. The tuple stored above already holds the index
							// from before that increment.
							string currentLevelListPattern = GetPattern(numberingType, listLevel, ref intRequestedLevelElementIndex);
							textDrivenRequestedLevels[intTextDrivenRequestedLevelIndex][(int)eRequestedLevelTextMap.LevelPattern] = currentLevelListPattern;

							// Store the pattern for the current level so we can use it when parsing later text templates.
							levelsRequested.Values[intRequestedLevelIndex][(int)eRequestedLevelMap.Pattern] = currentLevelListPattern;
						}
					}

					// Replace the level text templates with the actual patterns.
					for (int intTextDrivenRequestedLevelIndex2 = 0; intTextDrivenRequestedLevelIndex2 < textDrivenRequestedLevels.Count; intTextDrivenRequestedLevelIndex2++)
					{
						var level = textDrivenRequestedLevels[intTextDrivenRequestedLevelIndex2][(int)eRequestedLevelTextMap.LevelFull];
						var pattern = textDrivenRequestedLevels[intTextDrivenRequestedLevelIndex2][(int)eRequestedLevelTextMap.LevelPattern];

                        // With leading zeros, only the first placeholder loses one leading '0',
                        // and only if the pattern is longer than one character. For example,
                        // "%1.%2" with patterns "01" and "03" becomes "1.03", while a single "0"
                        // is kept.
                        if (intTextDrivenRequestedLevelIndex2 == 0
                            && (numberingType & eNumberingPatternType.LeadingZeros) == eNumberingPatternType.LeadingZeros
                            && pattern.Length > 1
                            && pattern[0] == '0')
                        {
                            pattern = pattern.Substring(1, pattern.Length - 1);
                        }

                        // Replace swaps every occurrence of the token, so a repeated "%1" is
                        // filled in everywhere it appears.
                        textPatternTemplate = textPatternTemplate.Replace(level, pattern);
					}

					// Store the text pattern for the level.
					levelsRequested.Values[intRequestedLevelIndex][(int)eRequestedLevelMap.Text] = textPatternTemplate;
					textPattern = textPatternTemplate;
				}
			}

			return textPattern;
		}

		/// <summary>
		/// Alpha and roman values take the index as given. Numeric, ordinal and cardinal values add
		/// listLevel.Start to it first and hand the shifted value back through ref. For example,
		/// index 0 with Start "1" gives "1", or "01" with leading zeros. Start must parse as an
		/// integer, otherwise Convert throws. An empty string comes back when no type flag matches.
		/// </summary>
		private static string GetPattern(eNumberingPatternType patternType, ListLevel listLevel, ref int intRequestedLevelElementIndex)
		{
			string returnText = string.Empty;

			// If the pattern type is alpha (cardinalText and ordinalText carry Alpha too, with Ordinal or Cardinal).
			if ((patternType & (eNumberingPatternType.Alpha | eNumberingPatternType.Ordinal | eNumberingPatternType.Cardinal)) == eNumberingPatternType.Alpha)
			{
				// Get the alpha character from the alpha character collection.
				returnText = GetListValue(ListAlphaCharacters, intRequestedLevelElementIndex);
				// If it is uppercase.
				if ((patternType & eNumberingPatternType.Uppercase) == eNumberingPatternType.Uppercase)
				{
					returnText = returnText.ToUpper();
				}
			}
			// If the pattern type is numeric.
			else if ((patternType & eNumberingPatternType.Numeric) == eNumberingPatternType.Numeric)
			{
				intRequestedLevelElementIndex += Convert.ToInt32(listLevel.Start);
				// If leading zeros.
				if ((patternType & eNumberingPatternType.LeadingZeros) == eNumberingPatternType.LeadingZeros)
				{
					// PadLeft pads to two characters only. For example, 7 becomes "07", while 12
					// and 123 stay as they are.
					returnText = intRequestedLevelElementIndex.ToString().PadLeft(2, '0');
				}
				else
				{
					returnText = intRequestedLevelElementIndex.ToString();
				}
			}
			// If the pattern type is roman.
			else if ((patternType & eNumberingPatternType.Roman) == eNumberingPatternType.Roman)
			{
				// Get the roman character from the roman character collection.
				returnText = GetListValue(ListRomanNumbers, intRequestedLevelElementIndex);
				// If it is uppercase.
				if ((patternType & eNumberingPatternType.Uppercase) == eNumberingPatternType.Uppercase)
				{
					returnText = returnText.ToUpper();
				}
			}
			// If the pattern type is ordinal.
			else if ((patternType & eNumberingPatternType.Ordinal) == eNumberingPatternType.Ordinal)
			{
				intRequestedLevelElementIndex += Convert.ToInt32(listLevel.Start);

				// Get the written number from the ordinal written number collection.
				returnText = GetListValue(ListOrdinal, intRequestedLevelElementIndex);
				// If mixedcase.
				if ((patternType & eNumberingPatternType.Mixedcase) == eNumberingPatternType.Mixedcase)
				{
					returnText = NumberingFactory.CapitalizeString(returnText);
				}
				// If it is uppercase.
				else if ((patternType & eNumberingPatternType.Uppercase) == eNumberingPatternType.Uppercase)
				{
					returnText = returnText.ToUpper();
				}
			}
			// If the pattern type is cardinal.
			else if ((patternType & eNumberingPatternType.Cardinal) == eNumberingPatternType.Cardinal)
			{
				intRequestedLevelElementIndex += Convert.ToInt32(listLevel.Start);

				// If it is alphanumeric ("ordinal": 1st, 2nd).
				if ((patternType & eNumberingPatternType.AlphaNumeric) == eNumberingPatternType.AlphaNumeric)
				{
					// Get the written number from the cardinal numeric written number collection; it starts at "1st", so
					// number n sits at index n - 1.
					returnText = GetListValue(ListCardinalNumeric, intRequestedLevelElementIndex - 1);
				}
				else
				{
					// Get the written number from the cardinal written number collection; it starts at "first", so
					// number n sits at index n - 1.
					returnText = GetListValue(ListCardinal, intRequestedLevelElementIndex - 1);
				}

				// If mixedcase.
				if ((patternType & eNumberingPatternType.Mixedcase) == eNumberingPatternType.Mixedcase)
				{
					returnText = NumberingFactory.CapitalizeString(returnText);
				}
				// If it is uppercase.
				else if ((patternType & eNumberingPatternType.Uppercase) == eNumberingPatternType.Uppercase)
				{
					returnText = returnText.ToUpper();
				}
			}

			return returnText;
		}

		/// <summary>
		/// Collects one entry per '%' in the template. Each entry keeps the single character after
		/// it as the level, the two-character token to replace, and an empty pattern slot. Because
		/// only one character is read, just levels 1 to 9 can be referenced. For example, "%1.%2)"
		/// yields the tokens "%1" and "%2".
		/// </summary>
		private static List<string[]> GetTextDrivenRequestedLevels(string lvlText)
		{
			List<string[]> textDrivenRequestedLevels = new List<string[]>();
			int i = 0;

			while (i < lvlText.Length)
			{
				int index = lvlText.IndexOf('%', i);

				if (index < 0)
				{
					break;
				}

				string[] textDrivenRequestedLevel = new string[3];
				textDrivenRequestedLevel[(int)eRequestedLevelTextMap.Level] = lvlText[index + 1].ToString();
				textDrivenRequestedLevel[(int)eRequestedLevelTextMap.LevelFull] = lvlText.Substring(index, 2);
				textDrivenRequestedLevel[(int)eRequestedLevelTextMap.LevelPattern] = string.Empty;
				textDrivenRequestedLevels.Add(textDrivenRequestedLevel);
				// The scan resumes right after the '%', so "%%" yields two entries.
				i = index + 1;
			}

			return textDrivenRequestedLevels;
		}

		private static string GetListValue(List<string> list, int index)
		{
			return list[index];
		}

		/// <summary>
		/// Past the end of the alphabet the same letter is repeated rather than carried. With 26
		/// letters, index 26 gives "aa", index 27 gives "bb", and index 52 gives "aaa".
		/// </summary>
		private static string GetListValue(List<char> list, int index)
		{
			int alphaCount = list.Count;
			int alphaInc = 1;

			// If index is greater than the number of alphas, start counting doubles
			while (index >= alphaCount)
			{
				index = index - alphaCount;
				alphaInc++;
			}

			// For example, index 27 on a list of 26 indexes 0-25, index 25 is left over 1.  The second time through, it adds 'A' again so it becomes 'AA', with inc=2
			StringBuilder sb = new StringBuilder();

			while (sb.Length < alphaInc)
			{
				sb.Append(list[index]);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Lowercases the text, then capitalises the first letter of each space-separated word. For
		/// example, "TWENTY one" becomes "Twenty One". Null, empty or whitespace-only input returns
		/// "".
		/// </summary>
		private static string CapitalizeString(string stringToCapitalize)
		{
			StringBuilder stringBuilder = new StringBuilder();

			if (!string.IsNullOrWhiteSpace(stringToCapitalize))
			{
				// Ensure the string is in lower case.
				stringToCapitalize = stringToCapitalize.ToLower();
				// The first character in the written number is a capitalization candidate.
				bool boolCapitalize = true;

				for (int intPos = 0; intPos < stringToCapitalize.Length; intPos++)
				{
					char currentChar = stringToCapitalize[intPos];

					// If the first character requires capitalization and the character is not a space...
					if (boolCapitalize == true && currentChar != DocumentIQ.SPACE)
					{
						stringBuilder.Append(Char.ToUpper(currentChar));
						boolCapitalize = false;
					}
					else
					{
						if (currentChar == DocumentIQ.SPACE)
						{
							// The next character is a capitalization candidate.
							boolCapitalize = true;
						}

						stringBuilder.Append(currentChar);
					}
				}
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Adds every word of every written number to the table as a key with a null value,
		/// skipping lone spaces and duplicates. The list index is taken to be the number itself.
		/// </summary>
		private static void LoadAtoms(Hashtable _hashtableAtoms, List<string> listWrittenNumbers)
		{
			for (int intIndex = 0; intIndex < listWrittenNumbers.Count; intIndex++)
			{
				List<string> listAtoms = WordIQ.ParseStringIntoWordStrings(listWrittenNumbers[intIndex]);

				for (int intAtomIndex = 0; intAtomIndex < listAtoms.Count; intAtomIndex++)
				{
					string atom = listAtoms[intAtomIndex];

					if (atom != DocumentIQ.SPACE.ToString()
						&& !_hashtableAtoms.ContainsKey(atom))
					{
						_hashtableAtoms.Add(atom, null);
					}
				}

				// From index 20 to 99, the spaced form is also stored with hyphens, so both "twenty one"
				// and "twenty-one" match as a single atom. The ordinal list starts at "first", so
				// "twenty first" sits at index 20.
				if (intIndex >= 20 && intIndex <= 99)
				{
					StringBuilder stringBuilder = new StringBuilder();

					for (int intAtomIndex = 0; intAtomIndex < listAtoms.Count; intAtomIndex++)
					{
						if (listAtoms[intAtomIndex] == DocumentIQ.SPACE.ToString())
						{
							stringBuilder.Append(DocumentIQ.HYPHEN);
						}
						else
						{
							stringBuilder.Append(listAtoms[intAtomIndex]);
						}
					}

					string hyphenatedAtom = stringBuilder.ToString();

					if (!_hashtableAtoms.ContainsKey(hyphenatedAtom))
					{
						_hashtableAtoms.Add(hyphenatedAtom, null);
					}
				}
			}
		}

		public enum eStyleType
		{
			paragraph,
			table,
			character
		}

		public static string DetectWrittenNumberOrdinal(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, bool boolForward)
		{
			return (DetectWrittenNumber(wordIQBase, listWordIQToTarget, eWrittenNumberType.eOrdinal, boolForward));
		}

		public static string DetectWrittenNumberOrdinalNumeric(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, bool boolForward)
		{
			return (DetectWrittenNumber(wordIQBase, listWordIQToTarget, eWrittenNumberType.eOrdinalNumeric, boolForward));
		}

		public static string DetectWrittenNumberCardinal(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, bool boolForward)
		{
			return (DetectWrittenNumber(wordIQBase, listWordIQToTarget, eWrittenNumberType.eCardinal, boolForward));
		}

		public static string DetectWrittenNumber(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, eWrittenNumberType writtenNumberType, bool boolForward)
		{
			return DetectWrittenNumber(wordIQBase, listWordIQToTarget, writtenNumberType, boolForward, eScope.Document);
		}

		/// <summary>
		/// The result is the TextNormalized text of every entry in listWordIQToTarget joined
		/// together, including any entries the caller put in before the call. It returns "" when
		/// nothing is detected or the type has no table.
		/// </summary>
		public static string DetectWrittenNumber(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, eWrittenNumberType writtenNumberType, bool boolForward, eScope scope)
		{
			// This method is used to build the letter's signature.
			StringBuilder stringBuilderWrittenNumber = new StringBuilder();
			Hashtable hashtableNumberAtoms = null;

			switch (writtenNumberType)
			{
				case eWrittenNumberType.eOrdinal:
					hashtableNumberAtoms = CardinalAtoms;
					break;

				case eWrittenNumberType.eOrdinalNumeric:
					hashtableNumberAtoms = CardinalNumericAtoms;
					break;

				case eWrittenNumberType.eCardinal:
					hashtableNumberAtoms = OrdinalAtoms;
					break;
			}

			if (hashtableNumberAtoms != null
				&& DetectWrittenNumber(wordIQBase, listWordIQToTarget, hashtableNumberAtoms, boolForward, scope))
			{
				// The property has been detected.

				// For each element in the WordIQ collection...
				for (int intPropertyIndex = 0; intPropertyIndex < listWordIQToTarget.Count; intPropertyIndex++)
				{
					// Append its text to the StringBuilder.
					stringBuilderWrittenNumber.Append(listWordIQToTarget[intPropertyIndex].TextNormalized);
				}
			}

			return (stringBuilderWrittenNumber.ToString());
		}

		/// <summary>
		/// Walks from the word next to wordIQBase, not from wordIQBase itself, and collects
		/// consecutive atom words into the caller's list. Forward moves append and backward moves
		/// insert at the front, so document order is kept. The list is not cleared first. The
		/// result is true whenever the list is non-empty at the end, which includes entries it held
		/// before the call.
		/// </summary>
		public static bool DetectWrittenNumber(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, Hashtable hashtableNumberAtoms, bool boolForward, eScope scope)
		{
			// This method is used to detect a written number in which a WordIQ value that is going to be part of the letter's signature is located.
			WordIQ wordIQForward = SlideToWordIQ(wordIQBase, boolForward, scope);
			bool boolBeginProperty = false;

			while (wordIQForward != null)
			{
				// If the element is not a text element...
				if (wordIQForward.WordType != eWordType.Content)
				{
					// If end property hasn't been detected...
					if (boolBeginProperty == true)
					{
						// If the cursor is moving forward...
						if (boolForward == true)
						{
							// Add the element to the end of the collection.
							listWordIQToTarget.Add(wordIQForward);
						}
						else
						{
							// Insert the element to the beginning of the collection.
							listWordIQToTarget.Insert(0, wordIQForward);
						}
					}
				}
				else
				{
					// If the text element is an atom...
					if (wordIQForward.WordType == eWordType.Content && hashtableNumberAtoms.ContainsKey(wordIQForward.TextNormalized))
					{
						boolBeginProperty = true;

						// If the cursor is moving forward...
						if (boolForward == true)
						{
							// Add the element to the end of the collection.
							listWordIQToTarget.Add(wordIQForward);
						}
						else
						{
							// Insert the element to the beginning of the collection.
							listWordIQToTarget.Insert(0, wordIQForward);
						}
					}
					else
					{
						// The first content word that is not an atom ends the run.
						break;
					}
				}

				wordIQForward = scope == eScope.Word ? null : SlideToWordIQ(wordIQForward, boolForward, scope);
			}

			// If the cursor is moving forward...
			if (boolForward == true)
			{
				// If there are any elements left in the collection...
				while (listWordIQToTarget.Count > 0)
				{
					// If the element lef does NOT have a word type of text.
					if (listWordIQToTarget[listWordIQToTarget.Count - 1].WordType != eWordType.Content)
					{
						// Remove the element at the end.
						listWordIQToTarget.RemoveAt(listWordIQToTarget.Count - 1);
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				// If there are any elements left in the collection...
				while (listWordIQToTarget.Count > 0)
				{
					// If the element at the beginning does NOT have a word type of text.
					if (listWordIQToTarget[0].WordType != eWordType.Content)
					{
						// Remove the element at the beginning.
						listWordIQToTarget.RemoveAt(0);
					}
					else
					{
						break;
					}
				}
			}

			// If there are any elements left in the collection...
			if (listWordIQToTarget.Count > 0)
			{
				return (true);
			}

			return (false);
		}

		/// <summary>
		/// Returns the neighbouring word within the given scope. For eScope.Word the same word is
		/// returned, and an unknown scope gives null.
		/// </summary>
		private static WordIQ SlideToWordIQ(WordIQ wordIQBase, bool boolForward, eScope scope)
		{
			WordIQ wordIQTarget = null;

			// If the cursor is moving forward...
			if (boolForward == true)
			{
				switch (scope)
				{
					case eScope.Document:
						// Get a reference to the next word in the document.
						wordIQTarget = wordIQBase.NextWord;
						break;

					case eScope.Paragraph:
						// Get a reference to the next word in the same paragraph.
						wordIQTarget = wordIQBase.NextParagraphWord;
						break;

					case eScope.Sentence:
						// Get a reference to the next word in the same sentence.
						wordIQTarget = wordIQBase.NextSentenceWord;
						break;

					case eScope.Word:
						// Same word only.
						wordIQTarget = wordIQBase;
						break;
				}
			}
			else
			{
				switch (scope)
				{
					case eScope.Document:
						// Get a reference to the previous word in the document.
						wordIQTarget = wordIQBase.PreviousWord;
						break;

					case eScope.Paragraph:
						// Get a reference to the previous word in the same paragraph.
						wordIQTarget = wordIQBase.PreviousParagraphWord;
						break;

					case eScope.Sentence:
						// Get a reference to the previous word in the same sentence.
						wordIQTarget = wordIQBase.PreviousSentenceWord;
						break;

					case eScope.Word:
						// Same word only.
						wordIQTarget = wordIQBase;
						break;
				}
			}

			return (wordIQTarget);
		}

		private enum eRequestedLevelMap
		{
			Index = 0,
			Pattern = 1,
			Text = 2
		}

		private enum eRequestedLevelTextMap
		{
			Level = 0,
			LevelFull = 1,
			LevelPattern = 2
		}
	}
}
