// Runs the library's main pipeline on a flat-OPC document: settings, parse, model, then what it finds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Symenex.IQ.Build;
using Symenex.IQ.Build.Numbering;
using Symenex.IQ.Build.Pluralization;

static class Program
{
    static void Main(string[] args)
    {
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        // The document path is the first command-line argument, or sample.xml beside the
        // executable when none is given.
        string path = args.Length > 0 ? args[0] : Path.Combine(baseDir, "sample.xml");
        // A fresh settings folder each run (off Windows no APPDATA is set): the user's settings in
        // %APPDATA%/Symenex/ start from the shipped master.
        string appData = Path.Combine(Path.GetTempPath(), "iqbuild-example-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(appData);
        // The variable is set before any library object is created, so every later read of APPDATA
        // in this process sees the new temporary folder.
        Environment.SetEnvironmentVariable("APPDATA", appData);

        DataObjectIQ data = new DataObjectIQ();
        TextIQ text = new TextIQ(File.ReadAllText(path), false, false, NumberingEngine.HashtableNumberingKeyWords);
        DocumentIQ doc = new DocumentIQ();
        // A handler that does nothing is attached, so action requests raised during insertion are
        // ignored.
        doc.IQActionRequest += (sender, e) => { };
        List<ParagraphIQ> paragraphs = doc.InsertTextIQ(text, null);
        // The numbering engine is read only after InsertTextIQ, once the inserted paragraphs are
        // in the document.
        NumberingEngine numbering = doc.NumberingEngine;

        Console.WriteLine("Paragraphs:");
        foreach (ParagraphIQ paragraph in paragraphs)
        {
            // A null label means the paragraph has no numbering; it prints as an empty column.
            NumberingElement label = numbering.GetNumberingElement(paragraph);
            // Each row shows the index right-aligned in three characters, then the label
            // left-aligned in eight, then the text with trailing carriage returns cut.
            Console.WriteLine("  {0,3} {1,-8} {2}", paragraph.Position.ParagraphIndex, label == null ? "" : label.T, paragraph.Text.TrimEnd('\r'));
        }

        Console.WriteLine("Numbering problems: " + string.Join(", ", numbering.GetNumberingElementsWithNumberingProblems(false).Select(e => e.T)));

        Console.WriteLine("Cross-references:");
        var references = ProcessHelpers.GetReferences(paragraphs, new Dictionary<int, bool>(), null, new List<GroupWordsIQ>());
        // previous holds the reference before the current one in key order; the first reference
        // has none, so its preceding-keyword step is skipped.
        GroupWordsIQ previous = null;
        foreach (GroupWordsIQ reference in references.Keys)
        {
            if (previous != null)
                ProcessHelpers.ProcessReferenceForPreceedingKeyWord(previous, reference, NumberingEngine.HashtableNumberingKeyWords);
            previous = reference;
            List<NumberingElement> hits = ProcessHelpers.CheckReferences(reference, numbering.NumberingElementsByRawPatternNoPunctuation, numbering.NumberingElementsByPattern,
                numbering.AllNumberingElementsIndexByNumberingElement, numbering.AllNumberingElements.Keys.ToList(), null);
            // The exclusion map is empty, so no paragraph is excluded here.
            hits = ProcessHelpers.FilterByParagraphExclusions(hits, numbering, new Dictionary<int, bool>());
            hits = ProcessHelpers.FilterByLocatorTrigger(hits, reference, numbering);
            // FilterByLocatorTrigger may return null, so the end-path step runs only on a list.
            if (hits != null)
                ProcessHelpers.RemoveElementsWhoseEndPathDoNotMatch(hits, reference);
            // A null or empty result prints "(not found)"; otherwise each hit prints with the
            // paragraph index looked up through AllNumberingElements.
            Console.WriteLine("  {0} -> {1}", reference.Text, hits == null || hits.Count == 0 ? "(not found)"
                : string.Join("; ", hits.Select(h => "paragraph " + numbering.AllNumberingElements[h].Position.ParagraphIndex + " " + h.T)));
        }

        // One sorted list gathers names from every paragraph, and its groups are flattened for
        // printing.
        var names = new SortedList<string, List<GroupWordsIQ>>();
        foreach (ParagraphIQ paragraph in paragraphs)
            CommonFunctions.DetectName(paragraph.Sentences.SelectMany(s => s.Words).ToList(), names, "Names", null);
        Console.WriteLine("Person names: " + string.Join(", ", names.Values.SelectMany(g => g).Select(g => g.Text)));

        Words term = new Words(WordIQ.ParseStringIntoWordStrings(TextExtendedIQ.FromStringWithNoFormatting("the Buyer")));
        IList<Words> forms = new Pluralizer().GetForms(new List<string>(), term, true, false);
        // Each form's word texts are joined with no separator.
        Console.WriteLine("Forms of \"the Buyer\": " + string.Join("; ", forms.Select(f => string.Concat(f.Select(w => w.Text)))));
    }
}
