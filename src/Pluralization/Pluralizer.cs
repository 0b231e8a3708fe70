using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Symenex.IQ.Build.Pluralization
{
    public class Pluralizer : IPluralizer
    {
        /// <summary>
        /// Returns a command that applies a particular form change to convert original form into the new form
        /// </summary>
        /// <param name="original">The original form of the object</param>
        /// <param name="form">The new form of the object</param>
        /// <returns>Returns a command that applies a particular form change</returns>
        public IFormChange GetFormChange(Words original, Words form, PluralizationType pluralizationType = PluralizationType.PluralizeService)
        {
            // Identity goes first, so when the original already equals the form, identity is
            // chosen before any real change.
            List<IFormChange> homogeneousFormChanges = new IFormChange[] { new IdentityChange() }.Union(GetFormChanges(true, pluralizationType)).ToList();

            if(original.Any())
            {
                // Tries every change on the last word and keeps the first whose output matches
                // form, ignoring case. Returns null when none match.
                return homogeneousFormChanges.Select(x => new { FormChange = x.Change(original, original.Count - 1), Change = x })
                    .Where(x => x.FormChange != null)
                    .Where(x => x.FormChange.ToString().Equals(form.ToString(), StringComparison.OrdinalIgnoreCase))
                    .Select(x => x.Change)
                    .FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a form of the wordToConvert that is transformed equally like form form is transformed into form original
        /// </summary>
        /// <param name="original">A form of the word</param>
        /// <param name="form">Another form of the word</param>
        /// <param name="wordToConvert">A word that is in the same form as original if not otherwise specified</param>
        /// <returns></returns>
        public Words GetSimilarForm(Words original, Words form, Words wordToConvert, PluralizationType pluralizationType = PluralizationType.PluralizeService)
        {
            if (!wordToConvert.Any())
            {
                return new Words(wordToConvert);
            }

            IFormChange change = GetFormChange(original, form, pluralizationType) ?? new IdentityChange();

            // Falls back to an unchanged copy when no change is found or the change does not
            // apply.
            return change.Change(wordToConvert, wordToConvert.Count - 1) ?? new IdentityChange().Change(wordToConvert, wordToConvert.Count - 1);
        }

        public IList<Words> GetForms(IEnumerable<string> dictionaryTermDefinitionTexts, Words original, bool isLastWordOnly, bool singularizeIfPossible, PluralizationType pluralizationType = PluralizationType.PluralizeService)
        {
            List<Words> results = GetFormsInternal(dictionaryTermDefinitionTexts, original, isLastWordOnly, singularizeIfPossible, pluralizationType).ToList();
            return results;
        }

        /// <summary>
        /// Lazily yields the distinct forms of a term: first the term itself, then the form with
        /// signs removed, then each change applied to each word (or only the last word).
        /// restrictedForms starts with the dictionary texts, so forms already defined are never
        /// yielded again.
        /// </summary>
        private IEnumerable<Words> GetFormsInternal(IEnumerable<string> dictionaryTermDefinitionTexts, Words original, bool isLastWordOnly, bool singularizeIfPossible, PluralizationType pluralizationType)
        {
            HashSet<string> restrictedForms = new HashSet<string>(dictionaryTermDefinitionTexts);

            IdentityChange identityChange = new IdentityChange();
            Words identityForm = identityChange.Change(original, 0);

            ToWithoutSignsChange withoutSignChange = new ToWithoutSignsChange();
            // The index -1 passes no bounds check on the base class, so ToWithoutSignsChange is
            // expected to ignore it.
            Words withoutSignForm = withoutSignChange.Change(original, -1);
            var withoutSignFormText = withoutSignForm.ToString();

            // Signs are present only when removing them shortened the text.
            bool isWithSpecialSigns = !(identityForm.ToString().Length == withoutSignFormText.Length);

            restrictedForms.Add(identityForm.ToString());
            yield return identityForm;

            if (isWithSpecialSigns)
            {
                if (!restrictedForms.Contains(withoutSignFormText))
                {
                    restrictedForms.Add(withoutSignFormText);
                    yield return withoutSignForm;
                }

                if (new StringPluralizationService().IsPlural(withoutSignForm[withoutSignForm.Count - 1].Text))
                {
                    // A signed term that is already plural, such as "Roller Bands(TM)", is not
                    // singularized; the service takes one word, so its last word decides.
                    singularizeIfPossible = false;
                }
            }

            var changes = GetFormChanges(singularizeIfPossible, pluralizationType).ToList();
            for (int i = 0; i < withoutSignForm.Count; i++)
            {
                if (isLastWordOnly)
                {
                    // Setting i to the last index makes the loop run once, on the last word only.
                    i = withoutSignForm.Count - 1;
                }

                foreach (IFormChange change in changes)
                {
                    var form = change.Change(withoutSignForm, i);
                    if (form != null)
                    {
                        var formText = form.ToString();

                        if (isWithSpecialSigns)
                        {
                            // Sign variants are made from the changed form at the same index, and
                            // only when the change applied.
                            foreach (var sign in Signs)
                            {
                                var withSignForm = new ToSignChange(sign.Key, sign.Value).Change(form, i);
                                var withSignFormText = withSignForm.ToString();
                                if (!restrictedForms.Contains(withSignFormText))
                                {
                                    restrictedForms.Add(withSignFormText);
                                    yield return withSignForm;
                                }
                            }
                        }

                        if (!restrictedForms.Contains(formText))
                        {
                            restrictedForms.Add(formText);
                            yield return form;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plural and possessive changes come before singular ones; this order decides which form
        /// GetFormChange returns first when several match.
        /// </summary>
        private IEnumerable<IFormChange> GetFormChanges(bool singularizeIfPossible, PluralizationType pluralizationType)
        {
            yield return new ToPluralChange(pluralizationType);

            yield return new ToPluralPossessiveChange(DocumentIQ.QUOTE, pluralizationType);
            yield return new ToPluralPossessiveChange(DocumentIQ.QUOTE_H, pluralizationType);
            yield return new ToPossessiveChange(DocumentIQ.QUOTE);
            yield return new ToPossessiveChange(DocumentIQ.QUOTE_H);

            if (singularizeIfPossible)
            {
                yield return new ToSingularChange();
                yield return new ToSingularPossessiveChange(DocumentIQ.QUOTE);
                yield return new ToSingularPossessiveChange(DocumentIQ.QUOTE_H);
            }
        }

        public static Dictionary<string, string> Signs = new Dictionary<string, string>()
        {
            {DocumentIQ.R_Special.ToString(), string.Empty},
            {DocumentIQ.R_Symbol1.ToString(), "F0D2"},
            {DocumentIQ.R_Symbol2.ToString(), "F0E2"},
            {DocumentIQ.C_Special.ToString(), string.Empty},
            {DocumentIQ.C_Symbol1.ToString(), "F0D3"},
            {DocumentIQ.C_Symbol2.ToString(), "F0E3"},
            {DocumentIQ.TM_Special.ToString(), string.Empty},
            {DocumentIQ.TM_Symbol1.ToString(), "F0D4"},
            {DocumentIQ.TM_Symbol2.ToString(), "F0E4"},
            {"TM", string.Empty}
        };

        public static List<List<CharacterIQ>> GetPluralized(TextExtendedIQ soughtAbbreviation, Hashtable cache, PluralizationType pluralizationType, bool singularizeIfPossible = true)
        {
            var soughtAbbreviationHashCode = soughtAbbreviation.GetHashCode();
            // The key combines the hash of the abbreviation with the options, so equal hashes from
            // different abbreviations share one entry.
            var cacheKey = new StringBuilder(soughtAbbreviationHashCode.ToString(CultureInfo.InvariantCulture)).Append('|').Append(pluralizationType).Append('|').Append(singularizeIfPossible).ToString();
            if (!cache.ContainsKey(cacheKey))
            {
                // to speedup pluralization we added a cache to pluralization by soughtAbbreviation, since there are 
                // many occurences of soughtAbbreviations in the document being processed, for example DELTA Aircraft Industries
                // can occurr hundreds of times in a document, by caching we avoid a performance drag on the product
                var listPluralized = DataObjectIQ.PluralizeTermWords(soughtAbbreviation, new Dictionary<string, Hashtable>(), true, singularizeIfPossible, pluralizationType);
                // Another thread may add the same key first; Add then throws and the freshly
                // computed list is returned instead.
                try
                {
                    lock (cache.SyncRoot)
                    {
                        cache.Add(cacheKey, listPluralized);
                    }
                }
                catch
                {
                    return listPluralized;
                }
            }
           
            return cache[cacheKey] as List<List<CharacterIQ>>;
        }
    }
}
