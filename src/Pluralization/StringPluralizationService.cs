/*
 * Classifies English words as singular or plural and converts between the two forms. It uses three
 * static collections, filled once by the static constructor, and a chain of rules on word endings.
 * Apart from the capitalised "ese" check that opens IsPlural and IsSingular, each public method
 * first passes the word through CanProcess, which refuses pronouns and anything that is not two or
 * more ASCII letters. Refused words come back unchanged from Pluralize and Singularize and as
 * false from the two tests. Past a few exact-case special words, the irregular list is asked
 * before the set of singular words ending in s, and both come before the generic endings s, x, ch,
 * sh, o and y. Singularize calls IsPlural to decide whether any suffix may be stripped, so any
 * change to IsPlural also changes singular forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Symenex.IQ.Build.Pluralization
{
    /// <summary>
    /// Keeps no per-instance data: CanProcess and the public methods read only the static
    /// collections, so every instance gives the same answers.
    /// </summary>
    public class StringPluralizationService : IPluralizationService
    {
        /// <summary>
        /// Pairs singulars with one or more plural spellings for words the ending rules would get
        /// wrong. Pluralize and Singularize return its answer directly when it has one, and
        /// IsPlural and IsSingular consult its plural and singular lookups before any ending rule.
        /// </summary>
        private static readonly IrregularPluralsList IrregularPlurals = new IrregularPluralsList();
        /// <summary>
        /// Compared with OrdinalIgnoreCase, so "Zeus" and "zeus" both match. Besides whole words it
        /// holds stems without a final e, such as "caus" and "purpos", which the "ses" step in
        /// Singularize checks after cutting two letters.
        /// </summary>
        private static readonly ISet<string> SingularNounsEndingWithS = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Also case-insensitive. CanProcess refuses any word found here, so pronouns such as
        /// "they" or determiners such as "some" are returned unchanged by the conversions and,
        /// unless the "ese" check hits first, reported as neither singular nor plural.
        /// </summary>
        private static readonly ISet<string> Pronouns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// With IgnoreCase this matches only whole strings of two or more ASCII letters: "ox" and
        /// "Data" pass, while "a", "", "e-mail", "x2" and "New York" fail and are never converted.
        /// </summary>
        private static readonly Regex CorrectWordRegex = new Regex("^[a-z]{2,}$", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
        /// <summary>
        /// Case-sensitive: the first character must be an uppercase A to Z, the last three must
        /// spell "ese" in any case, and anything, spaces included, may sit between, so at least
        /// four characters are needed. "Chinese" and "JAPANESE" match, "chinese" and "cheese" do
        /// not, and "These" does.
        /// </summary>
        private static readonly Regex EseLikeRegex = new Regex("^[A-Z].*[Ee][Ss][Ee]$");

        /// <summary>
        /// Runs once, before the class is first used, and is the only place the three collections
        /// are written; later calls only read them. Entries whose plural repeats the singular, such
        /// as "aircraft" or "sheep", mark words that stay the same in both numbers.
        /// </summary>
        static StringPluralizationService()
        {
            IrregularPlurals.Add("abyss", "abysses");
            IrregularPlurals.Add("addendum", "addenda");
            IrregularPlurals.Add("agendum", "agenda");
            IrregularPlurals.Add("aircraft", "aircraft");
            IrregularPlurals.Add("alga", "algae");
            IrregularPlurals.Add("alto", "alti");
            IrregularPlurals.Add("alumna", "alumnae");
            IrregularPlurals.Add("alumnus", "alumni");
            // Lowercase "am" relies on this entry, whereas the all-capital "AM" is answered by
            // Pluralize before the list is consulted.
            IrregularPlurals.Add("am", "are");
            IrregularPlurals.Add("amoeba", "amoebae");
            // First of the AddAlternatePlural calls that attach further plural spellings to a
            // singular. A few of them, such as those for "has", "insigne", "lo", "opus",
            // "syllabus" and "was", are made without an Add call for the same singular.
            IrregularPlurals.AddAlternatePlural("amoeba", "amoebas");
            IrregularPlurals.Add("analysis", "analyses");
            IrregularPlurals.Add("anathema", "anathemata");
            IrregularPlurals.AddAlternatePlural("anathema", "anathemas");
            IrregularPlurals.Add("antenna", "antennae");
            IrregularPlurals.AddAlternatePlural("antenna", "antennas");
            IrregularPlurals.Add("apex", "apices");
            IrregularPlurals.AddAlternatePlural("apex", "apexes");
            IrregularPlurals.Add("apoptosis", "apoptoses");
            IrregularPlurals.Add("apparatus", "apparatuses");
            IrregularPlurals.Add("appendix", "appendixes");
            IrregularPlurals.Add("aquarium", "aquaria");
            IrregularPlurals.AddAlternatePlural("aquarium", "aquariums");
            IrregularPlurals.Add("atlas", "atlases");
            IrregularPlurals.Add("aurora", "aurorae");
            IrregularPlurals.Add("automaton", "automata");
            IrregularPlurals.Add("axe", "axes");
            IrregularPlurals.Add("axis", "axes");
            IrregularPlurals.Add("baby", "babies");
            IrregularPlurals.Add("bacillus", "bacilli");
            IrregularPlurals.Add("bacterium", "bacteria");
            IrregularPlurals.Add("basis", "bases");
            IrregularPlurals.Add("batch", "batches");
            IrregularPlurals.Add("beach", "beaches");
            IrregularPlurals.Add("beau", "beaux");
            IrregularPlurals.Add("behalf", "behalves");
            IrregularPlurals.Add("bellows", "bellows");
            IrregularPlurals.Add("bildungsroman", "bildungsromane");
            IrregularPlurals.Add("birchleaf", "birchleaves");
            IrregularPlurals.Add("biscotto", "biscotti");
            IrregularPlurals.Add("bison", "bison");
            IrregularPlurals.Add("brother", "brothers");
            IrregularPlurals.AddAlternatePlural("brother", "brothren");
            IrregularPlurals.Add("brush", "brushes");
            IrregularPlurals.Add("buffalo", "buffaloes");
            IrregularPlurals.AddAlternatePlural("buffalo", "buffalos");
            IrregularPlurals.Add("bureau", "bureaux");
            IrregularPlurals.AddAlternatePlural("bureau", "bureaus");
            IrregularPlurals.Add("bus", "buses");
            IrregularPlurals.AddAlternatePlural("bus", "busses");
            IrregularPlurals.Add("cactus", "cactus");
            IrregularPlurals.AddAlternatePlural("cactus", "cacti");
            IrregularPlurals.AddAlternatePlural("cactus", "cactuses");
            IrregularPlurals.Add("calf", "calves");
            IrregularPlurals.Add("candelabrum", "candelabra");
            IrregularPlurals.AddAlternatePlural("candelabrum", "candelabras");
            IrregularPlurals.Add("canto", "cantos");
            IrregularPlurals.Add("cargo", "cargoes");
            IrregularPlurals.AddAlternatePlural("cargo", "cargos");
            IrregularPlurals.Add("cattle", "cattle");
            IrregularPlurals.Add("cello", "celloes");
            IrregularPlurals.Add("cervix", "cervixes");
            IrregularPlurals.AddAlternatePlural("cervix", "cervices");
            IrregularPlurals.Add("chateau", "chateaux");
            IrregularPlurals.AddAlternatePlural("chateau", "chateaus");
            IrregularPlurals.Add("cherry", "cherries");
            IrregularPlurals.Add("cherub", "cherubim");
            IrregularPlurals.Add("chick", "chicks");
            IrregularPlurals.Add("chicken", "chickens");
            IrregularPlurals.Add("child", "children");
            IrregularPlurals.Add("chili", "chilies");
            IrregularPlurals.AddAlternatePlural("chili", "chiles");
            IrregularPlurals.AddAlternatePlural("chili", "chilis");
            IrregularPlurals.AddAlternatePlural("chili", "chillies");
            IrregularPlurals.Add("church", "churches");
            IrregularPlurals.Add("circus", "circuses");
            IrregularPlurals.Add("city", "cities");
            IrregularPlurals.Add("claus", "claus");
            IrregularPlurals.Add("clontarf", "clontarves");
            IrregularPlurals.Add("cod", "cod");
            IrregularPlurals.AddAlternatePlural("cod", "cods");
            IrregularPlurals.Add("congratulations", "congratulations");
            IrregularPlurals.Add("copy", "copies");
            IrregularPlurals.Add("corn", "corn");
            IrregularPlurals.Add("corps", "corps");
            IrregularPlurals.Add("corpus", "corpora");
            IrregularPlurals.AddAlternatePlural("corpus", "corpuses");
            IrregularPlurals.Add("crisis", "crises");
            IrregularPlurals.Add("criterion", "criteria");
            IrregularPlurals.Add("crossroads", "crossroads");
            IrregularPlurals.Add("curriculum", "curricula");
            IrregularPlurals.AddAlternatePlural("curriculum", "curriculums");
            IrregularPlurals.Add("datum", "data");
            IrregularPlurals.Add("debris", "debris");
            IrregularPlurals.Add("deer", "deer");
            IrregularPlurals.Add("diabetes", "diabetes");
            IrregularPlurals.Add("diagnosis", "diagnoses");
            IrregularPlurals.Add("dictionary", "dictionaries");
            IrregularPlurals.Add("die", "dice");
            IrregularPlurals.Add("dogma", "dogmata");
            IrregularPlurals.AddAlternatePlural("dogma", "dogmas");
            IrregularPlurals.Add("domino", "dominoes");
            IrregularPlurals.Add("dregs", "dregs");
            IrregularPlurals.Add("Dukhobor", "Dukhobortsy");
            IrregularPlurals.Add("dwarf", "dwarves");
            IrregularPlurals.AddAlternatePlural("dwarf", "dwarfs");
            IrregularPlurals.Add("echo", "echoes");
            IrregularPlurals.Add("edema", "edemata");
            IrregularPlurals.Add("elf", "elves");
            IrregularPlurals.Add("elk", "elk");
            IrregularPlurals.Add("ellipsis", "ellipses");
            IrregularPlurals.Add("embargo", "embargoes");
            IrregularPlurals.Add("emphasis", "emphases");
            IrregularPlurals.Add("emporion", "emporia");
            IrregularPlurals.Add("emporium", "emporia");
            IrregularPlurals.Add("erratum", "errata");
            IrregularPlurals.Add("exercis", "exercises");
            IrregularPlurals.Add("extremum", "extrema");
            IrregularPlurals.Add("eyeglasses", "eyeglasses");
            IrregularPlurals.Add("family", "families");
            IrregularPlurals.Add("fax", "faxes");
            IrregularPlurals.Add("fireman", "firemen");
            IrregularPlurals.Add("fish", "fish");
            IrregularPlurals.AddAlternatePlural("fish", "fishes");
            IrregularPlurals.Add("flush", "flushes");
            IrregularPlurals.Add("fly", "flies");
            IrregularPlurals.Add("focus", "foci");
            IrregularPlurals.AddAlternatePlural("focus", "focuses");
            IrregularPlurals.Add("foot", "feet");
            IrregularPlurals.Add("formula", "formulae");
            IrregularPlurals.AddAlternatePlural("formula", "formulas");
            IrregularPlurals.Add("forum", "fora");
            IrregularPlurals.Add("fungus", "fungi");
            IrregularPlurals.AddAlternatePlural("fungus", "funguses");
            IrregularPlurals.Add("gallows", "gallows");
            IrregularPlurals.Add("gens", "gentes");
            IrregularPlurals.Add("genu", "genua");
            IrregularPlurals.Add("genus", "genera");
            IrregularPlurals.Add("golf", "golves");
            IrregularPlurals.Add("goose", "geese");
            IrregularPlurals.Add("graffito", "graffiti");
            IrregularPlurals.Add("gymnasium", "gymnasia");
            IrregularPlurals.Add("half", "halves");
            IrregularPlurals.Add("hallux", "halluces");
            IrregularPlurals.Add("halo", "haloes");
            IrregularPlurals.AddAlternatePlural("halo", "halos");
            // "has" also sits in SingularNounsEndingWithS, and Singularize maps the all-capital
            // "HAVE" to "Has" before this list is consulted.
            IrregularPlurals.AddAlternatePlural("has", "have");
            IrregularPlurals.Add("headquarters", "headquarters");
            IrregularPlurals.Add("hero", "heroes");
            IrregularPlurals.Add("hetero", "heteros");
            IrregularPlurals.Add("hippopotamus", "hippopotami");
            IrregularPlurals.AddAlternatePlural("hippopotamus", "hippopotamuses");
            IrregularPlurals.Add("hoax", "hoaxes");
            IrregularPlurals.Add("holluschik", "holluschikie");
            IrregularPlurals.Add("hoof", "hoofs");
            IrregularPlurals.AddAlternatePlural("hoof", "hooves");
            IrregularPlurals.Add("hypothesis", "hypotheses");
            IrregularPlurals.Add("index", "indices");
            IrregularPlurals.AddAlternatePlural("index", "indexes");
            IrregularPlurals.Add("information", "information");
            IrregularPlurals.Add("involf", "involves");
            IrregularPlurals.AddAlternatePlural("insigne", "insignias");
            IrregularPlurals.AddAlternatePlural("insigne", "insignia");
            IrregularPlurals.Add("iris", "irises");
            IrregularPlurals.Add("iter", "itinera");
            IrregularPlurals.Add("jewelry", "jewelry");
            IrregularPlurals.Add("journeyman", "journeymen");
            IrregularPlurals.Add("kimono", "kimonos");
            IrregularPlurals.Add("kin", "kin");
            IrregularPlurals.Add("knife", "knives");
            IrregularPlurals.Add("krone", "kroner");
            IrregularPlurals.Add("larva", "larvae");
            IrregularPlurals.Add("leaf", "leaves");
            IrregularPlurals.Add("lemma", "lemmata");
            IrregularPlurals.AddAlternatePlural("lemma", "lemmas");
            IrregularPlurals.Add("libretto", "libretti");
            IrregularPlurals.Add("lieu", "lieux");
            IrregularPlurals.Add("life", "lives");
            IrregularPlurals.Add("locus", "loci");
            IrregularPlurals.Add("lois", "lois");
            IrregularPlurals.AddAlternatePlural("lo", "los");
            IrregularPlurals.Add("louse", "lice");
            IrregularPlurals.Add("luck", "luck");
            IrregularPlurals.Add("luggage", "luggage");
            IrregularPlurals.Add("man", "men");
            IrregularPlurals.Add("mango", "mangoes");
            IrregularPlurals.Add("manservant", "menservants");
            IrregularPlurals.Add("mathematics", "mathematics");
            IrregularPlurals.Add("matrix", "matrices");
            IrregularPlurals.AddAlternatePlural("matrix", "matrixes");
            IrregularPlurals.Add("matzo", "matzoth");
            IrregularPlurals.Add("maximum", "maxima");
            IrregularPlurals.Add("mechanism", "mechanism");
            IrregularPlurals.Add("measles", "measles");
            IrregularPlurals.Add("medium", "media");
            IrregularPlurals.Add("memo", "memos");
            IrregularPlurals.Add("memorandum", "memoranda");
            IrregularPlurals.AddAlternatePlural("memorandum", "memorandums");
            IrregularPlurals.Add("mess", "messes");
            IrregularPlurals.Add("metabolism", "metabolism");
            IrregularPlurals.Add("metcalf", "metcalves");
            IrregularPlurals.Add("metlife", "metlives");
            IrregularPlurals.Add("millennium", "millenniums");
            IrregularPlurals.AddAlternatePlural("millennium", "millennia");
            IrregularPlurals.Add("minimum", "minima");
            IrregularPlurals.Add("moose", "moose");
            IrregularPlurals.Add("mosquito", "mosquitoes");
            IrregularPlurals.AddAlternatePlural("mosquito", "mosquitos");
            IrregularPlurals.Add("motto", "mottoes");
            IrregularPlurals.AddAlternatePlural("motto", "mottos");
            IrregularPlurals.Add("mouse", "mice");
            IrregularPlurals.Add("mumps", "mumps");
            IrregularPlurals.Add("music", "music");
            IrregularPlurals.Add("nanny", "nannies");
            IrregularPlurals.Add("nebula", "nebulae");
            IrregularPlurals.AddAlternatePlural("nebula", "nebulas");
            IrregularPlurals.Add("neurosis", "neuroses");
            IrregularPlurals.Add("news", "news");
            IrregularPlurals.Add("no", "noes");
            IrregularPlurals.AddAlternatePlural("no", "nos");
            IrregularPlurals.Add("nova", "novae");
            IrregularPlurals.Add("oasis", "oases");
            IrregularPlurals.Add("oats", "oats");
            IrregularPlurals.Add("octopus", "octopuses");
            IrregularPlurals.AddAlternatePlural("octopus", "octopi");
            IrregularPlurals.Add("offspring", "offspring");
            IrregularPlurals.AddAlternatePlural("opus", "operas");
            IrregularPlurals.AddAlternatePlural("opus", "opera");
            IrregularPlurals.Add("ornis", "ornithes");
            IrregularPlurals.Add("ovum", "ova");
            IrregularPlurals.Add("ox", "oxen");
            IrregularPlurals.Add("pajamas", "pajamas");
            IrregularPlurals.Add("panino", "paninoes");
            IrregularPlurals.AddAlternatePlural("panino", "paninis");
            IrregularPlurals.AddAlternatePlural("panino", "panini");
            IrregularPlurals.Add("pants", "pants");
            IrregularPlurals.Add("paparazzo", "paparazzi");
            IrregularPlurals.Add("paralysis", "paralyses");
            IrregularPlurals.Add("parenthesis", "parentheses");
            IrregularPlurals.Add("party", "parties");
            IrregularPlurals.Add("pass", "passes");
            IrregularPlurals.Add("passerby", "passersby");
            IrregularPlurals.Add("penny", "pennies");
            IrregularPlurals.Add("perch", "perch");
            // The all-capital "PERSON" never reaches this entry, because Pluralize returns
            // "PERSONS" for it first.
            IrregularPlurals.Add("person", "persons");
            IrregularPlurals.AddAlternatePlural("person", "people");
            IrregularPlurals.Add("phenomenon", "phenomena");
            IrregularPlurals.Add("photo", "photos");
            IrregularPlurals.Add("plateau", "plateaux");
            IrregularPlurals.AddAlternatePlural("plateau", "plateaus");
            IrregularPlurals.Add("pliers", "pliers");
            IrregularPlurals.Add("polyhedron", "polyhedra");
            IrregularPlurals.Add("poppy", "poppies");
            IrregularPlurals.Add("portico", "porticos");
            IrregularPlurals.Add("pos", "pos");
            IrregularPlurals.Add("potato", "potatoes");
            IrregularPlurals.Add("pro", "pros");
            IrregularPlurals.Add("proceedings", "proceedings");
            IrregularPlurals.Add("prognosis", "prognoses");
            IrregularPlurals.Add("pupa", "pupas");
            IrregularPlurals.AddAlternatePlural("pupa", "pupae");
            IrregularPlurals.Add("quadrans", "quadrantes");
            IrregularPlurals.Add("quarto", "quartos");
            IrregularPlurals.Add("radius", "radii");
            IrregularPlurals.AddAlternatePlural("radius", "radiuses");
            IrregularPlurals.Add("reflex", "reflexes");
            IrregularPlurals.Add("rubai", "rubaiyat");
            IrregularPlurals.Add("salmon", "salmon");
            IrregularPlurals.Add("scalf", "scalves");
            IrregularPlurals.Add("scarf", "scarves");
            IrregularPlurals.AddAlternatePlural("scarf", "scarfs");
            IrregularPlurals.Add("schema", "schemata");
            IrregularPlurals.AddAlternatePlural("schema", "schemas");
            IrregularPlurals.Add("scissors", "scissors");
            IrregularPlurals.Add("scratch", "scratches");
            IrregularPlurals.Add("scrotum", "scrotums");
            IrregularPlurals.AddAlternatePlural("scrotum", "scrota");
            IrregularPlurals.Add("self", "selves");
            IrregularPlurals.Add("seraph", "seraphim");
            IrregularPlurals.Add("series", "series");
            IrregularPlurals.Add("sheaf", "sheaves");
            IrregularPlurals.Add("shears", "shears");
            IrregularPlurals.Add("sheep", "sheep");
            IrregularPlurals.Add("shelf", "shelves");
            IrregularPlurals.Add("shorts", "shorts");
            IrregularPlurals.Add("shtetl", "shtetlach");
            IrregularPlurals.Add("silex", "silices");
            IrregularPlurals.Add("spaghetto", "spaghettoes");
            IrregularPlurals.AddAlternatePlural("spaghetto", "spaghettis");
            IrregularPlurals.AddAlternatePlural("spaghetto", "spaghetti");
            IrregularPlurals.Add("species", "species");
            IrregularPlurals.Add("splash", "splashes");
            IrregularPlurals.Add("spy", "spies");
            IrregularPlurals.Add("status", "status");
            IrregularPlurals.Add("stigma", "stigmata");
            IrregularPlurals.AddAlternatePlural("stigma", "stigmas");
            IrregularPlurals.Add("stimulus", "stimuli");
            IrregularPlurals.Add("stitch", "stitches");
            IrregularPlurals.Add("stoma", "stomata");
            IrregularPlurals.AddAlternatePlural("stoma", "stomas");
            IrregularPlurals.Add("story", "stories");
            IrregularPlurals.Add("stratum", "strata");
            IrregularPlurals.Add("swine", "swine");
            IrregularPlurals.AddAlternatePlural("syllabus", "syllabi");
            IrregularPlurals.AddAlternatePlural("syllabus", "syllabuses");
            IrregularPlurals.Add("symposium", "symposiums");
            IrregularPlurals.AddAlternatePlural("symposium", "symposia");
            IrregularPlurals.Add("synopsis", "synopses");
            IrregularPlurals.Add("synthesis", "syntheses");
            IrregularPlurals.Add("tableau", "tableaux");
            IrregularPlurals.AddAlternatePlural("tableau", "tableaus");
            IrregularPlurals.Add("tax", "taxes");
            IrregularPlurals.Add("tempo", "tempi");
            IrregularPlurals.Add("terminus", "termini");
            IrregularPlurals.Add("terrorism", "terrorism");
            // "that" and "this" are also in Pronouns, and CanProcess runs before every list
            // lookup, so Pluralize("this") returns "this" rather than this entry's plural.
            IrregularPlurals.Add("that", "those");
            IrregularPlurals.Add("themself", "themselves");
            IrregularPlurals.Add("thesis", "theses");
            IrregularPlurals.Add("thief", "thieves");
            IrregularPlurals.Add("this", "these");
            IrregularPlurals.Add("to", "toes");
            IrregularPlurals.Add("tobacco", "tobacco");
            IrregularPlurals.Add("tomato", "tomatoes");
            IrregularPlurals.Add("tongs", "tongs");
            IrregularPlurals.Add("tooth", "teeth");
            IrregularPlurals.Add("tornado", "tornadoes");
            IrregularPlurals.AddAlternatePlural("tornado", "tornados");
            IrregularPlurals.Add("torpedo", "torpedoes");
            IrregularPlurals.Add("torte", "torten");
            IrregularPlurals.Add("torus", "tori");
            IrregularPlurals.Add("traffic", "traffic");
            IrregularPlurals.Add("trilby", "trilbys");
            IrregularPlurals.Add("trousers", "trousers");
            IrregularPlurals.Add("trout", "trout");
            IrregularPlurals.Add("try", "tries");
            IrregularPlurals.Add("tuberculosis", "tuberculoses");
            IrregularPlurals.Add("tweezers", "tweezers");
            IrregularPlurals.Add("ushabti", "ushabtiu");
            IrregularPlurals.Add("vas", "vasa");
            IrregularPlurals.Add("vertebra", "vertebrae");
            IrregularPlurals.Add("vertex", "vertices");
            IrregularPlurals.Add("vespers", "vespers");
            IrregularPlurals.Add("veto", "vetoes");
            IrregularPlurals.Add("virtuoso", "virtuosi");
            IrregularPlurals.Add("volcano", "volcanoes");
            IrregularPlurals.AddAlternatePlural("volcano", "volcanos");
            IrregularPlurals.Add("vortex", "vortices");
            IrregularPlurals.Add("waltz", "waltzes");
            IrregularPlurals.AddAlternatePlural("was", "were");
            IrregularPlurals.Add("wash", "washes");
            IrregularPlurals.Add("watch", "watches");
            IrregularPlurals.Add("wharf", "wharves");
            IrregularPlurals.Add("wheat", "wheat");
            IrregularPlurals.Add("whiting", "whiting");
            // "whose" is listed with itself as plural, so IsPlural checks for it by name ahead of
            // the list and reports it as not plural.
            IrregularPlurals.Add("whose", "whose");
            IrregularPlurals.Add("wife", "wives");
            IrregularPlurals.Add("woodleaf", "woodleaves");
            IrregularPlurals.Add("wolf", "wolves");
            IrregularPlurals.Add("woman", "women");
            IrregularPlurals.Add("wunderkind", "wunderkinder");
            IrregularPlurals.Add("yellowknife", "yellowknives");
            IrregularPlurals.Add("yeshiva", "yeshivoth");
            IrregularPlurals.Add("zecchino", "zecchini");
            IrregularPlurals.Add("zero", "zeroes");
            IrregularPlurals.AddAlternatePlural("zero", "zeros");

            // Words that end in s but count as singular. IsASingularEndingWithS also accepts any
            // word ending in "ss", so the entries that change results are mostly those with other
            // endings, such as "lens", "bias" or "news".
            SingularNounsEndingWithS.Add("abyss");
            SingularNounsEndingWithS.Add("access");
            SingularNounsEndingWithS.Add("address");
            // Stems like "advis", "caus" and "phras" are kept as written. Traced through the code,
            // Pluralize("caus") reaches the s branch, finds the stem here and returns "causes".
            // Singularize("causes") cuts "es", finds "caus" here and returns "caus".
            SingularNounsEndingWithS.Add("advis");
            SingularNounsEndingWithS.Add("aris");
            SingularNounsEndingWithS.Add("ass");
            SingularNounsEndingWithS.Add("athletics");
            SingularNounsEndingWithS.Add("bans");
            SingularNounsEndingWithS.Add("basis");
            SingularNounsEndingWithS.Add("bass");
            SingularNounsEndingWithS.Add("bias");
            SingularNounsEndingWithS.Add("binoculars");
            SingularNounsEndingWithS.Add("bless");
            SingularNounsEndingWithS.Add("bliss");
            SingularNounsEndingWithS.Add("bonus");
            SingularNounsEndingWithS.Add("boss");
            SingularNounsEndingWithS.Add("brass");
            SingularNounsEndingWithS.Add("bris");
            SingularNounsEndingWithS.Add("bus");
            SingularNounsEndingWithS.Add("business");
            SingularNounsEndingWithS.Add("cactus");
            SingularNounsEndingWithS.Add("carcass");
            SingularNounsEndingWithS.Add("caress");
            SingularNounsEndingWithS.Add("caus");
            SingularNounsEndingWithS.Add("ceas");
            SingularNounsEndingWithS.Add("cess");
            SingularNounsEndingWithS.Add("chablis");
            SingularNounsEndingWithS.Add("chess");
            SingularNounsEndingWithS.Add("class");
            SingularNounsEndingWithS.Add("claus");
            SingularNounsEndingWithS.Add("clos");
            SingularNounsEndingWithS.Add("clothes");
            SingularNounsEndingWithS.Add("compress");
            SingularNounsEndingWithS.Add("compris");
            SingularNounsEndingWithS.Add("congress");
            SingularNounsEndingWithS.Add("consensus");
            SingularNounsEndingWithS.Add("cress");
            SingularNounsEndingWithS.Add("cross");
            SingularNounsEndingWithS.Add("cypress");
            SingularNounsEndingWithS.Add("dais");
            SingularNounsEndingWithS.Add("decreas");
            SingularNounsEndingWithS.Add("defens");
            SingularNounsEndingWithS.Add("dialysis");
            SingularNounsEndingWithS.Add("disclos");
            SingularNounsEndingWithS.Add("dos");
            SingularNounsEndingWithS.Add("dress");
            SingularNounsEndingWithS.Add("dross");
            SingularNounsEndingWithS.Add("duress");
            SingularNounsEndingWithS.Add("egress");
            SingularNounsEndingWithS.Add("emphasis");
            SingularNounsEndingWithS.Add("excess");
            SingularNounsEndingWithS.Add("expens");
            SingularNounsEndingWithS.Add("express");
            SingularNounsEndingWithS.Add("floss");
            SingularNounsEndingWithS.Add("fortress");
            SingularNounsEndingWithS.Add("fuss");
            SingularNounsEndingWithS.Add("gas");
            SingularNounsEndingWithS.Add("glass");
            SingularNounsEndingWithS.Add("gloss");
            SingularNounsEndingWithS.Add("goddess");
            SingularNounsEndingWithS.Add("grass");
            SingularNounsEndingWithS.Add("gross");
            SingularNounsEndingWithS.Add("guess");
            SingularNounsEndingWithS.Add("has");
            SingularNounsEndingWithS.Add("hippopotamus");
            SingularNounsEndingWithS.Add("hiss");
            SingularNounsEndingWithS.Add("homunculus");
            SingularNounsEndingWithS.Add("ibis");
            SingularNounsEndingWithS.Add("impos");
            SingularNounsEndingWithS.Add("impress");
            SingularNounsEndingWithS.Add("increas");
            SingularNounsEndingWithS.Add("iris");
            SingularNounsEndingWithS.Add("is");
            SingularNounsEndingWithS.Add("jeans");
            SingularNounsEndingWithS.Add("kiss");
            SingularNounsEndingWithS.Add("lass");
            SingularNounsEndingWithS.Add("lens");
            SingularNounsEndingWithS.Add("leas");
            SingularNounsEndingWithS.Add("less");
            SingularNounsEndingWithS.Add("los");
            SingularNounsEndingWithS.Add("loss");
            SingularNounsEndingWithS.Add("loess");
            SingularNounsEndingWithS.Add("mantis");
            SingularNounsEndingWithS.Add("mass");
            SingularNounsEndingWithS.Add("mathematics");
            SingularNounsEndingWithS.Add("measles");
            SingularNounsEndingWithS.Add("mess");
            SingularNounsEndingWithS.Add("miss");
            SingularNounsEndingWithS.Add("mistress");
            SingularNounsEndingWithS.Add("molasses");
            SingularNounsEndingWithS.Add("morass");
            SingularNounsEndingWithS.Add("moss");
            SingularNounsEndingWithS.Add("mumps");
            SingularNounsEndingWithS.Add("muss");
            SingularNounsEndingWithS.Add("narcissus");
            SingularNounsEndingWithS.Add("news");
            SingularNounsEndingWithS.Add("octopus");
            SingularNounsEndingWithS.Add("pants");
            SingularNounsEndingWithS.Add("papyrus");
            SingularNounsEndingWithS.Add("pass");
            SingularNounsEndingWithS.Add("phras");
            SingularNounsEndingWithS.Add("physics");
            SingularNounsEndingWithS.Add("platypus");
            SingularNounsEndingWithS.Add("pos");
            SingularNounsEndingWithS.Add("premis");
            SingularNounsEndingWithS.Add("press");
            SingularNounsEndingWithS.Add("process");
            SingularNounsEndingWithS.Add("progress");
            SingularNounsEndingWithS.Add("propos");
            SingularNounsEndingWithS.Add("purpos");
            SingularNounsEndingWithS.Add("pus");
            SingularNounsEndingWithS.Add("puss");
            SingularNounsEndingWithS.Add("rebus");
            SingularNounsEndingWithS.Add("redress");
            SingularNounsEndingWithS.Add("regress");
            SingularNounsEndingWithS.Add("respons");
            SingularNounsEndingWithS.Add("ross");
            SingularNounsEndingWithS.Add("sass");
            SingularNounsEndingWithS.Add("stress");
            SingularNounsEndingWithS.Add("stylus");
            SingularNounsEndingWithS.Add("subleas");
            SingularNounsEndingWithS.Add("success");
            SingularNounsEndingWithS.Add("tights");
            SingularNounsEndingWithS.Add("tongs");
            SingularNounsEndingWithS.Add("tress");
            SingularNounsEndingWithS.Add("trousers");
            SingularNounsEndingWithS.Add("truss");
            SingularNounsEndingWithS.Add("tweezers");
            SingularNounsEndingWithS.Add("us");
            SingularNounsEndingWithS.Add("walrus");
            SingularNounsEndingWithS.Add("was");
            SingularNounsEndingWithS.Add("watercress");
            SingularNounsEndingWithS.Add("witness");
            SingularNounsEndingWithS.Add("yes");
            SingularNounsEndingWithS.Add("Zeus");

            // Any word here is refused by CanProcess before lists or rules are used. Repeated
            // entries such as "that", "her", "your" and "each" cause no error, because HashSet.Add
            // returns false for an item already present instead of throwing.
            Pronouns.Add("me");
            Pronouns.Add("we");
            Pronouns.Add("us");
            Pronouns.Add("you");
            Pronouns.Add("she");
            Pronouns.Add("her");
            Pronouns.Add("he");
            Pronouns.Add("him");
            Pronouns.Add("it");
            Pronouns.Add("they");
            Pronouns.Add("them");
            Pronouns.Add("that");
            Pronouns.Add("which");
            Pronouns.Add("whichever");
            Pronouns.Add("whoever");
            Pronouns.Add("whomever");
            Pronouns.Add("whatever");
            Pronouns.Add("this");
            Pronouns.Add("these");
            Pronouns.Add("that");
            Pronouns.Add("those");

            Pronouns.Add("anybody");
            Pronouns.Add("anyone");
            Pronouns.Add("anything");
            Pronouns.Add("each");
            Pronouns.Add("either");
            Pronouns.Add("everybody");
            Pronouns.Add("everyone");
            Pronouns.Add("everything");
            Pronouns.Add("nobody");
            Pronouns.Add("nothing");
            // Words like "one", "all", "most" and "other" are refused as well, so
            // Pluralize("other") gives back "other".
            Pronouns.Add("one");
            Pronouns.Add("somebody");
            Pronouns.Add("someone");
            Pronouns.Add("something");
            Pronouns.Add("both");
            Pronouns.Add("all");
            Pronouns.Add("any");
            Pronouns.Add("most");
            Pronouns.Add("none");
            Pronouns.Add("some");
            
            Pronouns.Add("myself");
            Pronouns.Add("ourselves");
            Pronouns.Add("yourself");
            Pronouns.Add("yourselves");
            Pronouns.Add("himself");
            Pronouns.Add("herself");
            Pronouns.Add("itself");
            Pronouns.Add("what");
            Pronouns.Add("who");
            Pronouns.Add("whom");

            Pronouns.Add("my");
            Pronouns.Add("your");
            Pronouns.Add("his");
            Pronouns.Add("her");
            Pronouns.Add("its");
            Pronouns.Add("our");
            Pronouns.Add("your");
            Pronouns.Add("their");
            
            Pronouns.Add("mine");
            Pronouns.Add("yours");
            Pronouns.Add("hers");
            Pronouns.Add("ours");
            Pronouns.Add("theirs");

            Pronouns.Add("each");
            Pronouns.Add("other");
            Pronouns.Add("others");
            Pronouns.Add("another");
            Pronouns.Add("much");
        }

        /// <summary>
        /// Answers in a fixed order in which the first matching rule wins. The order is: the "ese"
        /// shape, CanProcess, the word "whose", the irregular plural lookup, the irregular singular
        /// lookup, the singular-ending-in-s set, and finally a trailing s. Singularize relies on
        /// this result to decide whether to strip a suffix.
        /// </summary>
        public bool IsPlural(string word)
        {
            // Runs before CanProcess, so a capitalised "ese" word counts as plural even where
            // CanProcess would refuse it, for example the pronoun "These" or "Old Chinese" with
            // its space. IsSingular makes the same check, so such words are both singular and
            // plural.
            if (EseLikeRegex.IsMatch(word))
            {
                return true;
            }
            // Pronouns, single letters, the empty string and anything with non-letters land here.
            // IsSingular also returns false for them, so they count as neither singular nor
            // plural.
            if (!CanProcess(word))
            {
                return false;
            }
            if ("whose".Equals(word, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            else if (IrregularPlurals.IsIrregularPlural(word))
            {
                // The plural lookup runs before the singular one, so a word the list knows in both
                // roles, such as an entry mapped to itself, is reported as plural here. IsSingular
                // uses the reverse order and reports the same word as singular.
                return true;
            }
            else if (IrregularPlurals.IsIrregularSingular(word))
            {
                return false;
            }
            else if (IsASingularEndingWithS(word))
            {
                // Catches singular s-endings before the generic rule: "glass" ends in "ss" and
                // "lens" is in the set, so neither counts as plural.
                return false;
            }
            // Everything else is decided by a final s in any case: "cats" and "DOGS" are plural,
            // "dog" is not.
            return word.EndsWith("s", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the word, ignoring case, is in SingularNounsEndingWithS or ends in "ss". All
        /// four public methods use it, and Singularize's "ses" step also applies it to a shortened
        /// word.
        /// </summary>
        private static bool IsASingularEndingWithS(string word)
        {
            return SingularNounsEndingWithS.Contains(word) ||
                word.EndsWith("ss", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Mirrors IsPlural but tries the singular lookup before the plural one. It is not simply
        /// the negation of IsPlural: both return true for "ese" words and for a word the list knows
        /// in both roles, and both return false for anything CanProcess refuses.
        /// </summary>
        public bool IsSingular(string word)
        {
            if (EseLikeRegex.IsMatch(word))
            {
                return true;
            }
            if (!CanProcess(word))
            {
                // Refused words, such as "it" or "x", give false here as well as in IsPlural.
                return false;
            }
            else if (IrregularPlurals.IsIrregularSingular(word))
            {
                return true;
            }
            else if (IrregularPlurals.IsIrregularPlural(word))
            {
                return false;
            }
            else if (IsASingularEndingWithS(word))
            {
                // "boss", "lens" and "news" count as singular even though they end in s.
                return true;
            }
            // Any other word without a final s counts as singular: "dog" does, "cats" does not.
            return !word.EndsWith("s", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the word itself when it is refused, an "ese" word or already plural. Otherwise
        /// it handles a few exact-case words, then the irregular list, then ending rules in order:
        /// s, then x, ch, sh or an o not after a vowel, then a y not after a vowel, then a plain s.
        /// Suffixes are appended in lowercase whatever the case of the word.
        /// </summary>
        public string Pluralize(string word)
        {
            if (!CanProcess(word))
            {
                // Refused words, including "" and pronouns, come back unchanged rather than
                // raising an error.
                return word;
            }
            // string.Equals here is ordinal and case-sensitive, so only the all-capital spellings
            // hit these three cases, and "Person" or "person" go on to the irregular list.
            // "CHANGE" yields the mixed-case "Changes".
            if ("PERSON".Equals(word))
            {
                return "PERSONS";
            }
            if ("CHANGE".Equals(word))
            {
                return "Changes";
            }
            else if( "AM".Equals(word))
            {
                return "ARE";
            }
            // Capitalised "ese" words such as "Chinese" are left as they are. This runs after
            // CanProcess, so a spaced form like "Old Chinese" has already been returned by the
            // first check.
            if (EseLikeRegex.IsMatch(word))
            {
                return word;
            }
            string plural;
            // A singular the list knows gets the plural the list supplies, and no ending rule is
            // applied.
            if (IrregularPlurals.TryGetPlural(word, out plural))
            {
                return plural;
            }
            // A word the list recognises as a plural is already plural and is returned as it is.
            if (IrregularPlurals.IsIrregularPlural(word))
            {
                return word;
            }
            else if (word.EndsWith("s", StringComparison.OrdinalIgnoreCase))
            {
                // A final s means the word is taken as already plural unless it is a known
                // singular s-word. So "cats" stays "cats", while "glass" becomes "glasses" and
                // "gas", which is in the set, becomes "gases".
                if (!IsASingularEndingWithS(word))
                {
                    return word;
                }
                return word + "es";
            }
            else if ((
                    						word.EndsWith("x", StringComparison.OrdinalIgnoreCase) ||
                            word.EndsWith("ch", StringComparison.OrdinalIgnoreCase) ||
                            word.EndsWith("sh", StringComparison.OrdinalIgnoreCase)) ||
                            (word.EndsWith("o", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("ao", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("eo", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("io", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("oo", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("uo", StringComparison.OrdinalIgnoreCase))
                    )
            {     
                // "box" becomes "boxes", "bench" becomes "benches" and "silo" becomes "siloes".
                // "radio", "zoo" and "video" skip this branch because of the vowel before the o,
                // and end up with a plain s.
                return word + "es";
            }
            else if (
                                word.EndsWith("y", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("ay", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("ey", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("iy", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("oy", StringComparison.OrdinalIgnoreCase) &&
                                !word.EndsWith("uy", StringComparison.OrdinalIgnoreCase))
            {
                // A y not after a vowel is dropped and "ies" is added: "lady" gives "lad" plus
                // "ies", so "ladies". "day", "toy" and "guy" fall through to a plain s.
                return word.Substring(0, word.Length - 1) + "ies";
            }
            // Default: append a lowercase s, so "cat" gives "cats" and "CAT" gives "CATs".
            return word + "s";
        }

        /// <summary>
        /// Mirrors Pluralize, but asks the irregular list before the "ese" check and strips a
        /// suffix only when IsPlural agrees the word is plural. A word that is refused, judged
        /// singular or not recognised as plural is returned as given.
        /// </summary>
        public string Singularize(string word)
        {
            if (!CanProcess(word))
            {
                return word;
            }
            // Ordinal, case-sensitive matches of three all-capital words, each returning a
            // mixed-case result. "Enterprises" or "enterprises" go on through the normal path.
            if ("ENTERPRISES".Equals(word))
            {
                return "Enterprise";
            }
            if ("RELEASES".Equals(word))
            {
                return "Release";
            }
            if ("HAVE".Equals(word))
            {
                return "Has";
            }
            string singular;
            // Plurals the list knows get their singular before any other rule runs.
            if( IrregularPlurals.TryGetSingular(word, out singular))
            {
                return singular;
            }
            // Capitalised "ese" words the list did not answer are returned unchanged.
            if (EseLikeRegex.IsMatch(word))
            {
                return word;
            }
            // Known singular s-words and anything ending in "ss" are returned as they are, such as
            // "glass", "lens" and "news". This keeps the s rules below from cutting them.
            if (IsASingularEndingWithS(word))
            {
                return word;
            }
            else if (IsPlural(word))
            {
            	// Checked before the "es" endings, so "ladies" loses "ies" and gains "y" to give
            	// "lady". Without this check it would be cut to "ladie" at the end.
            	if (word.EndsWith("ies", StringComparison.OrdinalIgnoreCase))
            	{
            	    return word.Substring(0, word.Length - 3) + "y";
            	}
            	else if (word.EndsWith("xes", StringComparison.OrdinalIgnoreCase) ||
            	    word.EndsWith("ches", StringComparison.OrdinalIgnoreCase) ||
            	    word.EndsWith("shes", StringComparison.OrdinalIgnoreCase) ||
            	    word.EndsWith("oes", StringComparison.OrdinalIgnoreCase)
            	    )
            	{
            	    // Cuts the last two letters: "boxes" gives "box", "benches" gives "bench" and
            	    // "dishes" gives "dish".
            	    return word.Substring(0, word.Length - 2);
            	}
            	else if (word.EndsWith("ses", StringComparison.OrdinalIgnoreCase))
            	{
            	    // For "ses", cutting "es" is used only when what remains is itself a singular
            	    // s-word: "glasses" gives "glass" and "gases" gives "gas". Otherwise control
            	    // falls through and only the s is dropped.
            	    var wordWithoutLastTwoLetters = word.Substring(0, word.Length - 2);
            	    if (IsASingularEndingWithS(wordWithoutLastTwoLetters))
            	    {
            	        return wordWithoutLastTwoLetters;
            	    }
            	}
                // Reached for any other plural and for "ses" words whose remainder is not a known
                // s-word: "cats" gives "cat" and "houses" gives "house".
                return word.Substring(0, word.Length - 1);
            }
            // IsPlural said no, as for "dog", so the word is returned unchanged.
            return word;
        }

        /// <summary>
        /// Shared by all four public methods: the pronoun set is checked first, then the
        /// letters-only pattern. An empty string fails the pattern and gives false. A null word is
        /// not screened out and ends in an ArgumentNullException.
        /// </summary>
        private bool CanProcess(string word)
        {
            if (Pronouns.Contains(word))
            {
                return false;
            }
            if (!CorrectWordRegex.IsMatch(word))
            {
                return false;
            }
            return true;
        }
    }
}
