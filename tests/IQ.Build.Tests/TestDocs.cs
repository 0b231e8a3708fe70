using System;
using System.Collections.Generic;
using System.IO;
using Symenex.IQ.Build.Numbering;

namespace Symenex.IQ.Build.Tests
{
    /// <summary>
    /// Test helpers: the settings folder of the run, and small flat-OPC documents built from body XML.
    /// </summary>
    internal static class TestDocs
    {
        static bool _settingsReady;

        /// <summary>
        /// Points APPDATA at a fresh folder of this run before DataObjectIQ is first touched, then loads it.
        /// </summary>
        public static void UseSettings()
        {
            if (_settingsReady) return;
            string folder = Path.Combine(Path.GetTempPath(), "iqbuild-tests-" + Guid.NewGuid().ToString("N"), "app");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("APPDATA", folder);
            _settingsReady = true;
            // Starts the loader and waits for it, so the process never ends while it writes its cache.
            DataObjectIQ.GetData(DataObjectIQ.PD_SYMENEX_DATA_LOADED);
        }

        public static string Data(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));
        }

        /// <summary>
        /// A package with a default paragraph style, the numbering part given (or none) and the body given.
        /// </summary>
        public static string Package(string body, string numbering = "", string styles = "")
        {
            return "<pkg:package xmlns:pkg=\"P\">" +
                "<pkg:part pkg:name=\"/word/styles.xml\"><pkg:xmlData><w:styles xmlns:w=\"W\">" +
                "<w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"Normal\"><w:name w:val=\"Normal\"/></w:style>" + styles +
                "</w:styles></pkg:xmlData></pkg:part>" +
                "<pkg:part pkg:name=\"/word/numbering.xml\"><pkg:xmlData><w:numbering xmlns:w=\"W\">" + numbering +
                "</w:numbering></pkg:xmlData></pkg:part>" +
                "<pkg:part pkg:name=\"/word/document.xml\"><pkg:xmlData><w:document xmlns:w=\"W\"><w:body>" + body +
                "</w:body></w:document></pkg:xmlData></pkg:part></pkg:package>";
        }

        /// <summary>
        /// One plain paragraph per text.
        /// </summary>
        public static string Paragraphs(params string[] texts)
        {
            string body = "";
            foreach (string text in texts)
            {
                body += "<w:p><w:r><w:t xml:space=\"preserve\">" + System.Security.SecurityElement.Escape(text) + "</w:t></w:r></w:p>";
            }
            return body;
        }

        /// <summary>
        /// Parses the package and builds the model, as the add-in does (no dispatcher).
        /// </summary>
        public static DocumentIQ Model(string package, out List<ParagraphIQ> paragraphs)
        {
            UseSettings();
            TextIQ textIQ = new TextIQ(package, false, false, NumberingEngine.HashtableNumberingKeyWords);
            DocumentIQ documentIQ = new DocumentIQ();
            documentIQ.IQActionRequest += (sender, args) => { };
            paragraphs = documentIQ.InsertTextIQ(textIQ, null);
            return documentIQ;
        }
    }
}
