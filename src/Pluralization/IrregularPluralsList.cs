/*
 * Converts irregular English nouns between singular and plural in both directions. It first looks
 * in two case-insensitive dictionaries, filled through Add and AddAlternatePlural, and otherwise
 * falls back to fixed suffix rules. Dictionary hits get the input's letter case through
 * UpdateCase. Suffix rules keep the input's own letters and append lowercase endings. Each Is
 * method tests exactly the conditions under which the matching TryGet method returns true.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Symenex.IQ.Build.Pluralization
{
    class IrregularPluralsList
    {
        /// <summary>
        /// Requires at least one character before the eau or ieu ending, so a bare "eau" does not
        /// match; the group is only for alternation, hence ExplicitCapture.
        /// </summary>
        private static readonly Regex EauRegex = new Regex("^.+(eau|ieu)$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
        private static readonly Regex EauxRegex = new Regex("^.+(eaux|ieux)$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Singular to plural; Dictionary.Add on this map throws for a singular already present
        /// under case-insensitive comparison.
        /// </summary>
        private readonly Dictionary<string, string> _bySingulars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _byPlurals = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void Add(string singular, string plural)
        {
            // If this throws on a duplicate singular, _byPlurals is left untouched, so the two
            // maps stay consistent.
            _bySingulars.Add(singular, plural);

            // first instance wins for plural lookups when two singulars are 
            // mapped to the same plural
            if (!_byPlurals.ContainsKey(plural))
                _byPlurals.Add(plural, singular);
        }

        /// <summary>
        /// Only fills the reverse map; _byPlurals.Add throws if the plural is already registered,
        /// including one registered by Add.
        /// </summary>
        public void AddAlternatePlural(string singular, string plural)
        {
            // doesn't replace existing instance as this only creates "alternate" plurals (for lookups)
            _byPlurals.Add(plural, singular);
        }

        public bool TryGetPlural(string singular, out string plural)
        {
            // A null argument throws ArgumentNullException here, before any suffix rule is
            // reached.
            if (_bySingulars.TryGetValue(singular, out plural))
            {
                // Stored "person" to "people" with input "Person" gives "People": the leading 'P'
                // matches ignoring case and is copied, and copying stops at the first differing
                // letter.
                plural = UpdateCase(singular, plural);
                return true;
            }

            if (EauRegex.IsMatch(singular))
            {
                // "Bureau" becomes "Bureaux".
                plural = singular + "x";
                return true;
            }

            if (singular.EndsWith("foot", StringComparison.OrdinalIgnoreCase))
            {
                // Removes only "oot" and keeps the "f": "Bigfoot" becomes "Bigf" + "eet" =
                // "Bigfeet".
                plural = singular.Substring(0, singular.Length - 3) + "eet";
                return true;
            }

            if (singular.EndsWith("deer", StringComparison.OrdinalIgnoreCase) || singular.EndsWith("fish", StringComparison.OrdinalIgnoreCase))
            {
                plural = singular;
                return true;
            }

            if (singular.EndsWith("man", StringComparison.OrdinalIgnoreCase))
            {
                // Removes "an" and keeps the "m": "fireman" becomes "firemen".
                plural = singular.Substring(0, singular.Length - 2) + "en";
                return true;
            }

            if (singular.EndsWith("mouse", StringComparison.OrdinalIgnoreCase))
            {
                // Removes "ouse" and keeps the "m", so "mouse" becomes "mice"; the louse branch
                // below works the same way.
                plural = singular.Substring(0, singular.Length - 4) + "ice";
                return true;
            }

            if (singular.EndsWith("louse", StringComparison.OrdinalIgnoreCase))
            {
                plural = singular.Substring(0, singular.Length - 4) + "ice";
                return true;
            }

            return false;
        }

        public bool TryGetSingular(string plural, out string singular)
        {
            if (_byPlurals.TryGetValue(plural, out singular))
            {
                singular = UpdateCase(plural, singular);
                return true;
            }

            if (EauxRegex.IsMatch(plural))
            {
                // Drops only the trailing "x": "chateaux" becomes "chateau".
                singular = plural.Substring(0, plural.Length - 1);
                return true;
            }

            if (plural.EndsWith("feet", StringComparison.OrdinalIgnoreCase))
            {
                // Keeps the leading "f": "feet" becomes "f" + "oot".
                singular = plural.Substring(0, plural.Length - 3) + "oot";
                return true;
            }

            // Like the plural direction, deer and fish words map to themselves.
            if (plural.EndsWith("deer", StringComparison.OrdinalIgnoreCase) || plural.EndsWith("fish", StringComparison.OrdinalIgnoreCase))
            {
                singular = plural;
                return true;
            }

            if (plural.EndsWith("men", StringComparison.OrdinalIgnoreCase))
            {
                singular = plural.Substring(0, plural.Length - 2) + "an";
                return true;
            }

            if (plural.EndsWith("mice", StringComparison.OrdinalIgnoreCase))
            {
                // Removes "ice" and keeps the "m": "mice" becomes "m" + "ouse".
                singular = plural.Substring(0, plural.Length - 3) + "ouse";
                return true;
            }

            if (plural.EndsWith("lice", StringComparison.OrdinalIgnoreCase))
            {
                singular = plural.Substring(0, plural.Length - 3) + "ouse";
                return true;
            }

            return false;
        }

        public bool IsIrregularSingular(string word)
        {
            // Each term mirrors one branch of TryGetPlural in the same order, so this returns true
            // exactly when TryGetPlural would.
            return _bySingulars.ContainsKey(word)
                   || EauRegex.IsMatch(word)
                   || word.EndsWith("foot", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("deer", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("fish", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("man", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("mouse", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("louse", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsIrregularPlural(string word)
        {
            return _byPlurals.ContainsKey(word)
                   || EauxRegex.IsMatch(word)
                   || word.EndsWith("feet", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("deer", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("fish", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("men", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("mice", StringComparison.OrdinalIgnoreCase)
                   || word.EndsWith("lice", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies characters from example while it agrees with word ignoring case, then takes
        /// word's own characters; the result always has word's length.
        /// </summary>
        private string UpdateCase(string example, string word)
        {
            var chars = new char[word.Length];
            var differing = true;
            for (var i = 0; i < word.Length; i++)
            {
                // Once a mismatch or the end of example is reached, differing never returns to
                // true, so later letters that match again are not recased.
                if (i >= example.Length || char.ToLowerInvariant(example[i]) != char.ToLowerInvariant(word[i]))
                    differing = false;

                if (differing)
                    chars[i] = example[i];
                else
                    chars[i] = word[i];
            }

            return new string(chars);
        }
    }
}
