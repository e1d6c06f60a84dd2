/*
 * Builds short, memorable passwords by joining a random four-letter adjective and a random noun
 * from built-in German, English or Spanish word lists. GetNewPassword calls Init first, which
 * fills the nine static lists once per process. It then draws indices from RandomNumberGenerator
 * and upper-cases the joined words. The lists are static state shared by every caller, so all
 * later calls draw from the vocabulary built on the first call.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Common
{
public class ChildPWGenerator
{
    /// <summary>
    /// Each language has three lists: three-letter adjectives, four-letter adjectives and nouns.
    /// They stay null until Init runs, which is why GetNewPassword reads them with the
    /// null-forgiving operator.
    /// </summary>
    private static List<string>? _germanAdj3;
    private static List<string>? _germanAdj4;
    private static List<string>? _germanNoun;
    private static List<string>? _englishAdj3;
    private static List<string>? _englishAdj4;
    private static List<string>? _englishNoun;
    private static List<string>? _spanishAdj3;
    private static List<string>? _spanishAdj4;
    private static List<string>? _spanishNoun;

    /// <summary>
    /// Returns one word with no separator. For example, German "blau" and "Hund" give "BLAUHUND".
    /// The length runs from 7 to 11 characters, because every four-letter adjective is paired with
    /// a noun of three to seven letters.
    /// </summary>
    public static string GetNewPassword(Enums.Language language = Enums.Language.German)
    {
        // Init must run before any list is indexed. After the first call it does nothing, because
        // each list is assigned with ??=.
        Init();

        // Both parts start empty so the joined result always has a value; each branch below then
        // assigns both.
        string noun = "";
        string adj = "";
        // Indices come from RandomNumberGenerator.GetInt32, the system's cryptographic generator,
        // rather than a seeded pseudo-random sequence such as System.Random.
        if (language == Enums.Language.English)
        {
            // Each word is upper-cased as soon as it is picked, so entries stored in mixed case,
            // such as "Cat" and "cheese", come out in one style.
            string adj3 = _englishAdj3![RandomNumberGenerator.GetInt32(_englishAdj3.Count - 1)].ToUpper();
            adj = _englishAdj4![RandomNumberGenerator.GetInt32(_englishAdj4.Count - 1)].ToUpper();
            noun = _englishNoun![RandomNumberGenerator.GetInt32(_englishNoun.Count - 1)].ToUpper();
        }
        else if (language == Enums.Language.Spanish)
        {
            // The Spanish lists supply the words here; Spanish joins them in the reverse order
            // below.
            string adj3 = _spanishAdj3![RandomNumberGenerator.GetInt32(_spanishAdj3.Count - 1)].ToUpper();
            adj = _spanishAdj4![RandomNumberGenerator.GetInt32(_spanishAdj4.Count - 1)].ToUpper();
            noun = _spanishNoun![RandomNumberGenerator.GetInt32(_spanishNoun.Count - 1)].ToUpper();
        }
        else if (language == Enums.Language.German)
        {
            // The German branch draws the noun before the adjectives. Each draw is independent, so
            // this order does not change which words can appear.
            noun = _germanNoun![RandomNumberGenerator.GetInt32(_germanNoun.Count - 1)].ToUpper();
            string adj3 = _germanAdj3![RandomNumberGenerator.GetInt32(_germanAdj3.Count - 1)].ToUpper();
            adj = _germanAdj4![RandomNumberGenerator.GetInt32(_germanAdj4.Count - 1)].ToUpper();
        }
        else
        {
            // Any language value not matched above falls back to the English lists.
            string adj3 = _englishAdj3![RandomNumberGenerator.GetInt32(_englishAdj3.Count - 1)].ToUpper();
            adj = _englishAdj4![RandomNumberGenerator.GetInt32(_englishAdj4.Count - 1)].ToUpper();
            noun = _englishNoun![RandomNumberGenerator.GetInt32(_englishNoun.Count - 1)].ToUpper();
        }

        // Spanish puts the adjective after the noun, following Spanish word order. For example,
        // "gato" and "rojo" give "GATOROJO".
        if (language == Enums.Language.Spanish)
        {
            return (noun + adj).ToUpper();
        }

        // German and English put the adjective first. ToUpper uses the current culture, so nouns
        // such as "Löwe" or "Mücke" become "LÖWE" and "MÜCKE", and a password can contain
        // non-ASCII letters.
        return (adj + noun).ToUpper();
    }

    /// <summary>
    /// Creates each list only while its field is still null. Repeated calls therefore keep the
    /// first lists, and later calls cost only nine null checks.
    /// </summary>
    private static void Init()
    {
        // German three-letter adjectives.
        _germanAdj3 ??= new(
        [
            "alt",
            "neu",
            "rau",
            "rot"
        ]);

        // German four-letter adjectives. Every entry has exactly four letters; these form the
        // first half of a German password.
        _germanAdj4 ??= new(
        [
            "hoch",
            "jung",
            "kalt",
            "kurz",
            "lieb",
            "nass",
            "nett",
            "quer",
            "blau",
            "bunt",
            "gelb",
            "gold",
            "grau",
            "lila",
            "neon",
            "peru",
            "rosa",
            "agil",
            "fair",
            "tief",
            "warm"
        ]);

        // German nouns of three to seven letters, some with umlauts. Letter case here has no
        // effect, because the picked word is upper-cased.
        _germanNoun ??= new(
        [
            "Aal",
            "Hai",
            "Kuh",
            "Reh",
            "Wal",
            "Affe",
            "Elch",
            "Ente",
            "Esel",
            "Eule",
            "Gans",
            "Hahn",
            "Hase",
            "Huhn",
            "Hund",
            "Igel",
            "Lama",
            "Maus",
            "Orca",
            "Pfau",
            "Pony",
            "Wolf",
            "Erle",
            "Baum",
            "Rose",
            "Brot",
            "Eier",
            "Keks",
            "Kiwi",
            "Obst",
            "Reis",
            "Saft",
            "Salz",
            "Senf",
            "Adler",
            "Amsel",
            "Biber",
            "Biene",
            "Dachs",
            "Fasan",
            "Fisch",
            "Fuchs",
            "Gecko",
            "Geier",
            "Iltis",
            "Kamel",
            "Katze",
            "Koala",
            "Krake",
            "Krebs",
            "Mungo",
            "Kuckuck",
            "Kuh",
            "Lama",
            "Leopard",
            "Libelle",
            "Löwe",
            "Marder",
            "Maus",
            "Mücke",
            "Mungo",
            "Panda",
            "Pferd",
            "Ratte",
            "Robbe",
            "Schaf",
            "Taube",
            "Tiger",
            "Wespe",
            "Zebra",
            "Ahorn",
            "Apfel",
            "Birke",
            "Buche",
            "Eiche",
            "Esche",
            "Linde",
            "Pinie",
            "Tanne",
            "Weide",
            "Hecke",
            "Palme",
            "Grass",
            "Wiese",
            "Tulpe",
            "Birne",
            "Honig",
            "Milch",
            "Nudel",
            "Salat",
            "Suppe",
            "Toast",
            "Torte",
            "Wurst"
        ]);

        // English three-letter adjectives.
        _englishAdj3 ??= new(
        [
            "old",
            "new",
            "big",
            "red",
            "fun",
            "odd",
            "tin"
        ]);

        // English four-letter adjectives. Every entry has exactly four letters and is used as the
        // password prefix for English and for the fallback case.
        _englishAdj4 ??= new(
        [
            "high",
            "warm",
            "cold",
            "fast",
            "nice",
            "free",
            "hard",
            "dark",
            "blue",
            "soft",
            "gold",
            "grey",
            "mini",
            "neon",
            "wild",
            "tall",
            "kind",
            "fair",
            "fine"
        ]);

        // English nouns of three to seven letters, stored in mixed case. Case has no effect on the
        // output, because the picked word is upper-cased.
        _englishNoun ??= new(
        [
            "cheese",
            "pluto",
            "mars",
            "bee",
            "Cat",
            "Cow",
            "Bat",
            "Dog",
            "lion",
            "seal",
            "cake",
            "car",
            "bike",
            "hen",
            "wolf",
            "ape",
            "fish",
            "boar",
            "emu",
            "Lama",
            "tree",
            "Orca",
            "rose",
            "Pony",
            "Wolf",
            "eggs",
            "mice",
            "Rose",
            "milk",
            "sand",
            "gum",
            "Kiwi",
            "rice",
            "bunny",
            "bull",
            "salt",
            "water",
            "snake",
            "shark",
            "eagle",
            "fox",
            "toast",
            "camel",
            "lion",
            "tiger",
            "Gecko",
            "puma",
            "crab",
            "owl",
            "tea",
            "Koala",
            "coat",
            "boots",
            "hat",
            "bed",
            "troll",
            "salad",
            "Leopard",
            "tulip",
            "pear",
            "cherry",
            "plum",
            "grape",
            "nuts",
            "horse",
            "acorn",
            "zebra",
            "lemon",
            "lime",
            "grape",
            "book",
            "chair",
            "toy",
            "drum",
            "sky",
            "grass",
            "pine",
            "forest",
            "cup",
            "floor",
            "train",
            "pig",
            "pizza",
            "slide",
            "bus",
            "city",
            "truck",
            "space",
            "moon",
            "star",
            "sun",
            "soup",
            "bread",
            "soap",
            "bath",
            "drink",
            "clown",
            "ant"
        ]);

        // Spanish three-letter adjectives.
        _spanishAdj3 ??= new(
        [
            "oro",
            "feo",
            "fea"
        ]);

        // Spanish four-letter adjectives, written without accents. In a Spanish password they form
        // the second half, after the noun.
        _spanishAdj4 ??= new(
        [
            "liso",
            "caro",
            "seco",
            "frio",
            "real",
            "leal",
            "vago",
            "malo",
            "alto",
            "bajo",
            "duro",
            "fino",
            "agil",
            "rojo",
            "azul",
            "gris",
            "rosa",
            "lila"
        ]);

        // Spanish nouns of three to six letters, written without accents. They form the first half
        // of a Spanish password.
        _spanishNoun ??= new(
        [
            "oso",
            "pez",
            "foca",
            "gato",
            "leon",
            "loro",
            "topo",
            "vaca",
            "buho",
            "lobo",
            "orca",
            "rana",
            "sapo",
            "pato",
            "puma",
            "arce",
            "asno",
            "rata",
            "abeja",
            "burro",
            "cebra",
            "cerdo",
            "cisne",
            "gallo",
            "mosca",
            "oveja",
            "perro",
            "pollo",
            "tigre",
            "zorro",
            "koala",
            "cabra",
            "gamba",
            "panda",
            "hiena",
            "lince",
            "llama",
            "pulpo",
            "manta",
            "erizo",
            "raton",
            "ajo",
            "col",
            "maiz",
            "aprio",
            "judia",
            "choclo",
            "uva",
            "pera",
            "kiwi",
            "higo",
            "mora",
            "coco",
            "lima",
            "mango",
            "melon",
            "limon",
            "caqui",
            "fresa",
            "hola",
            "adios",
            "buenas",
            "chao",
            "pan",
            "zumo",
            "sal",
            "miel",
            "sopa",
            "agua",
            "flan",
            "nuez",
            "soja",
            "pipa",
            "nata",
            "atun",
            "rape",
            "huevo",
            "queso",
            "fruta",
            "arroz",
            "leche",
            "fideo",
            "torta",
            "yogur",
            "pudin",
            "bollo",
            "carne",
            "menta",
            "avena",
            "trigo",
            "jamon",
            "gamba",
            "ostra",
            "sol",
            "ola",
            "este",
            "luna",
            "nube",
            "rayo",
            "mundo",
            "norte",
            "oeste",
            "Venus",
            "Urano",
            "cielo",
            "suelo",
            "nieve",
            "chat",
            "cola",
            "club",
            "comic"
        ]);
    }
}
}
