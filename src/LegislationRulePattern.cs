/*
 * Decides whether a word belongs to a rule reference by walking back along the PreviousWord chain
 * of WordIQ objects. IsFollowingAfterRule succeeds when a space and then a word starting with
 * "Rule" come right before the word, or when "and", "or" or a comma comes before it and itself
 * follows such a reference. It can also step back over content or punctuation words already
 * flagged ReferencePattern. The separator helpers call IsFollowingAfterRule recursively, so in
 * "Rule 1, 2 and 3" the word 3 succeeds through 2, and 2 through 1, which directly follows "Rule".
 * IsWordPartOfHyphenPattern also requires a hyphen between word characters.
 */
using System;
using System.Text.RegularExpressions;

namespace Symenex.IQ.Build
{
    public class LegislationRulePattern
    {
        public static bool IsWordPartOfHyphenPattern(WordIQ word)
        {
            // Unanchored, so it matches a hyphen anywhere between word characters, e.g. "3-2".
            Regex hyphenRegex = new Regex(@"\w+-\w+");
            bool isWordPartOfHyphenedWord = hyphenRegex.IsMatch(word.Text) && IsFollowingAfterRule(word);

            return isWordPartOfHyphenedWord;
        }

        public static bool IsItRule(string text)
        {
            // Case- and culture-sensitive prefix test: "Rules" passes, "rule" does not.
            return text.StartsWith("Rule", StringComparison.CurrentCulture);
        }

        public static bool IsFollowingAfterRule(WordIQ word)
        {
            var result = false;
            // && binds tighter than ||, so the four checks up to IsItRule form one alternative and
            // the two separator checks are the others.
            if (word.PreviousWord != null &&
              word.PreviousWord.WordType == eWordType.Space &&
              word.PreviousWord.PreviousWord != null &&
              IsItRule(word.PreviousWord.PreviousWord.Text)
              || IsRulesSeparatedByAndOr(word)
              || IsRulesSeparatedByComma(word))
            {
                result = true;
            }
            else
            {
                // Failing those, the test is retried on the previous word when that word is
                // content or punctuation already marked ReferencePattern, so a word can take its
                // rule context from a run of marked words just before it.
                if (word.PreviousWord != null
                    && (word.PreviousWord.WordType == eWordType.Content || word.PreviousWord.WordType == eWordType.Punctuation)
                    && word.PreviousWord.ReferencePattern)
                {
                    result = IsFollowingAfterRule(word.PreviousWord);
                }
            }

            return result;
        }

        private static bool IsRulesSeparatedByAndOr(WordIQ word)
        {
            // Expects exactly word, space, and/or, space, earlier reference, walking backwards.
            return word.PreviousWord != null &&
                   word.PreviousWord.WordType == eWordType.Space &&
                   word.PreviousWord.PreviousWord != null &&
                   IsItAndOr(word.PreviousWord.PreviousWord.Text) &&
                    word.PreviousWord.PreviousWord.PreviousWord != null &&
                    word.PreviousWord.PreviousWord.PreviousWord.WordType == eWordType.Space &&
                    word.PreviousWord.PreviousWord.PreviousWord.PreviousWord != null &&
                    IsFollowingAfterRule(word.PreviousWord.PreviousWord.PreviousWord.PreviousWord);
        }

        private static bool IsRulesSeparatedByComma(WordIQ word)
        {
            // The comma must sit right before the space, with no space between it and the earlier
            // reference.
            return word.PreviousWord != null &&
                   word.PreviousWord.WordType == eWordType.Space &&
                   word.PreviousWord.PreviousWord != null &&
                   word.PreviousWord.PreviousWord.Text == "," &&
                    word.PreviousWord.PreviousWord.PreviousWord != null &&
                    IsFollowingAfterRule(word.PreviousWord.PreviousWord.PreviousWord);
        }

        private static bool IsItAndOr(string text)
        {
            // Anchored, so only the whole word "and" or "or" matches, not text such as "order".
            Regex rulesWithComma = new Regex("^(and|or)$");
            return rulesWithComma.IsMatch(text.ToLower());
        }
    }
}
