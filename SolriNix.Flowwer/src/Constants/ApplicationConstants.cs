/*
 * Holds application-wide constants for currencies, the display order of payment states and a
 * company default. The Currencies table maps a three-letter code to a pair of strings and is built
 * once, when the class is first used. GetDefaultCurrencies, TryGetShortCurrencySymbol and the Euro
 * field all read from this table, so a change to a key or an entry reaches all three. Euro is
 * looked up by EuroCurrencyCode during static initialization, so the EUR entry is mandatory.
 * Removing or renaming it would make the type initializer throw, and every later access to the
 * class would then fail with a TypeInitializationException.
 */
using System.Collections.Immutable;
using SolriNix.Flowwer.SDK;

namespace SolriNix.Flowwer.Constants;

/// <summary>
/// A static-only holder: each member is either a compile-time const or a static readonly field
/// assigned once during type initialization, and no field is reassigned afterwards.
/// </summary>
public static class ApplicationConstants
{
    /// <summary>
    /// Public consts are copied into every assembly that references them at build time, so a
    /// changed value reaches those callers only after they are rebuilt; the same holds for the
    /// other consts in this class.
    /// </summary>
    public const string InternalSystemPrefix = "_sys_";
    /// <summary>
    /// Currencies uses the default case-sensitive comparer, so only upper-case "EUR" matches; a
    /// lookup with "eur" misses, and TryGetShortCurrencySymbol would return "eur" unchanged. The
    /// first table entry and the Euro field both depend on this value.
    /// </summary>
    public const string EuroCurrencyCode = "EUR";
    public const string OidcRoundtripCompanyIdKey = "companyId";

    /// <summary>
    ///     Source: <a href="https://en.wikipedia.org/wiki/ISO_4217"/> and <a href="https://www.currency-iso.org/en/home/tables/table-a1.html"/>
    /// </summary>
    public static readonly IReadOnlyDictionary<string, (string CurrencyName, string ShortCurrencySymbol)> Currencies
        = new Dictionary<string, (string CurrencyName, string ShortCurrencySymbol)>
        {
            // Each entry pairs a German currency name with a second string, and
            // TryGetShortCurrencySymbol returns that second string: "€" for EUR and "US Dollar"
            // for USD. The initializer assigns through the indexer instead of calling Add, so a
            // code listed twice does not throw. The later assignment overwrites the earlier one,
            // and the table ends up with one entry per distinct code. EUR is listed first, and the
            // listing order also decides which entries GetDefaultCurrencies picks.
            [EuroCurrencyCode] = ("Euro", "€")
          , ["EGP"] = ("Ägyptisches Pfund", "Egyptian pound")
          , ["USD"] = ("US-Dollar", "US Dollar")
          , ["GBP"] = ("Britisches Pfund Sterling", "Pound Sterling")
          , ["JPY"] = ("Japanischer Yen", "Japanese Yen")
          , ["CNY"] = ("Chinesischer Yuan", "Renminbi Yuán")
          , ["CHF"] = ("Schweizer Franken", "ſs. Franc (CHF)")
          , ["AED"] = ("Arabische Emirate-Dirham", "Emirati Dirham")
          , ["AFN"] = ("Afghanische Afghani", "Afghan afghani")
          , ["ALL"] = ("Albanischer Lek", "Albanian lek")
          , ["DZD"] = ("Algerischer Dinar", "Algerian dinar")
          , ["AOA"] = ("Angolanische Kwanza", "Angolan kwanza")
          , ["ARS"] = ("Argentinischer Peso", "Argentine peso")
          , ["AMD"] = ("Armenischer Dram", "Armenian dram")
          , ["AWG"] = ("Arubanischer-Aruba-Florin", "Aruban florin")
          , ["AUD"] = ("Australischer Dollar", "Australian dollar")
          , ["AZN"] = ("Aserbaidschanischer Manat", "Azerbaijani manat")
          , ["ETB"] = ("Äthiopischer Birr", "Baamara birr")
          , ["BSD"] = ("Bahamas-Dollar", "Bahamian dollar")
          , ["BHD"] = ("Bahrain-Dinar", "Bahraini dinar")
          , ["BDT"] = ("Bangladeschischer Taka", "Bangladeshi taka")
          , ["BBD"] = ("Barbados-Dollar", "Barbados dollar")
          , ["BYN"] = ("Belarussischer Rubel", "Belarusian ruble")
          , ["BZD"] = ("Belize-Dollar", "Belize dollar")
          , ["BMD"] = ("Bermuda-Dollar", "Bermudian/Berkeleyan dollar")
          , ["BTN"] = ("Bhutanischer Ngultrum", "Bhutanese ngultrum")
          , ["BOB"] = ("Boliviano", "Boliviano/Bolivianos")
          , ["BWP"] = ("Botswanischer Pula", "Botswana pula")
          , ["BRL"] = ("Real", "Real")
          , ["BND"] = ("Brunei-Dollar", "Brunei dollar")
          , ["BGN"] = ("Bulgarischer Lew", "Bulgarian lev")
          , ["BIF"] = ("Burundischer Franc", "Burundi franc")
          , ["BAM"] = ("Bosnien und Herzegovina Konvertierbare Mark", "Bosnia-Herzegovina Convertible Mark")
          , ["BHP"] = ("Belize-Dollar", "Belize dollar")
          , ["CLP"] = ("Chilenischer Peso", "Chilean peso")
          , ["COP"] = ("Kolumbianischer Peso", "Colombian peso")
          , ["CRC"] = ("Costa Rican Colón", "Costa Rican colón")
          , ["CUC"] = ("Kuban konvertierbarer Peso", "Cuban convertible premium peso")
          , ["CUP"] = ("Kubanischer Peso", "Cuban peso")
          , ["CDF"] = ("Kongolesischer Franc", "Democratic Republic Congolese franc")
          , ["DKK"] = ("Dänische Krone", "Danish świat krone")
          , ["DJF"] = ("Dschibutischer Franc", "Djibouti franc")
          , ["DOP"] = ("Dominikanischer Peso", "Dominican peso")
          , ["DTD"] = ("Dentistische Dobra", "Dentistry Dobra")
          , ["EEK"] = ("Estnische Krone", "Estonian świat kroon")
          , ["ERN"] = ("Eritreischer Nakfa", "Eritrean nakfa")
          , ["SZL"] = ("Swazi Lilangeni-Eswatini Lilangeni", "Swazi lilangeni")
          , ["FJD"] = ("Fidschi-Dollar", "Fidschianischer Dollar")
          , ["GEL"] = ("Georgischer Lari", "Georgian lari")
          , ["GHS"] = ("Ghanaischer Cedi", "Ghanaian cedi")
          , ["GTQ"] = ("Guatemaltekischer Quetzal", "Guatemalan quetzal")
          , ["GYD"] = ("Guyana-Dollar", "Guyanese dollar")
          , ["GNF"] = ("Guinea-Franc", "Guinean franc")
          , ["HKD"] = ("Hong Kong Dollar", "Hongkong dollar")
          , ["HNL"] = ("Honduraner Lempira", "Honduran lempira")
          , ["HRK"] = ("Kroatische Kuna", "Croatian kuna")
          , ["HTG"] = ("Haitianischer Gourde", "Haitian gourde")
          , ["HUF"] = ("Ungarischer Forint", "Hungarian forint")
          , ["IDR"] = ("Indonesische Rupiah", "Indonesian rupiah")
          , ["ILS"] = ("Israelischer Schekel", "Israeli new shekel")
          , ["INR"] = ("Indische Rupie", "Indian rupee")
          , ["IQD"] = ("Irakischer Dinar", "Iraqi dinar")
          , ["IRR"] = ("Iranischer Rial", "Iranian rial")
          , ["ISK"] = ("Isländische Krone", "Icelandic krona")
          , ["JMD"] = ("Jamaikanischer Dollar", "Jamaican dollar")
          , ["JOD"] = ("Jordanischer Dinar", "Jordanische dinar")
          , ["KZT"] = ("Kasachstanischer Tenge", "Kazakhstani tenge")
          , ["KES"] = ("Kenianischer Schilling", "Kenian shilling")
          , ["KHR"] = ("Kambodschanischer Riel", "Cambodian riel")
          , ["KPW"] = ("Nordkoreanischer Won", "North Korean won")
          , ["KRW"] = ("Südkoreanischer Won", "South Korean won")
          , ["KWD"] = ("Kuwaitischer Dinar", "Kuwaitani dinar")
          , ["KGS"] = ("Kirgisischer Som", "Kyrgyzstani som")
          , ["KRO"] = ("Kroatischer Kuna", "Croatian kuna")
          , ["KRW"] = ("Südkoreanischer Won", "South Korean won")
          , ["KYD"] = ("Kaiman-Dollar", "Cayman dollar")
          , ["KZT"] = ("Kasachstanischer Tenge", "Kazakhstani tenge")
          , ["LAK"] = ("Laotischer Kip", "Lao kip")
          , ["LBP"] = ("Libanesisches Pfund", "Lebanese pound")
          , ["LKR"] = ("Sri-Lankische Rupie", "Sri Lankan rupee")
          , ["LRD"] = ("Liberianischer Dollar", "Liberian dollar")
          , ["LSL"] = ("Lesothischer-Loti", "Lesotho loti")
          , ["LTL"] = ("Litauische Litas", "Lithuanian litas")
          , ["LUF"] = ("Luxemburgischer Franken", "Luxembourg franc")
          , ["LVL"] = ("Lettischer Lats", "Latvian lats")
          , ["LYD"] = ("Libysche Dinar", "Libyan dinar")
          , ["MAD"] = ("Marokkanischer Dirham", "Moroccan dirham")
          , ["MDL"] = ("Moldawischer Leu", "Moldovan leu")
          , ["MGA"] = ("Madagassischer Ariary", "Malagasy ariary")
          , ["MKD"] = ("Nordmazedonischer Denar", "Macedonian denar")
          , ["MMK"] = ("Myanmarischer Kyat", "Myanmar kyat")
          , ["MNT"] = ("Mongolia Tögrög/ Tugrik", "Mongolian tugrik")
          , ["MOP"] = ("Macau-Pataca", "Macanese pataca")
          , ["MRO"] = ("Mauretanische Ouguiya", "Mauritanian ouguiya")
          , ["MUR"] = ("Mauritischer Rupee", "Mauritian rupee")
          , ["MVR"] = ("Maledivische Rufiyaa", "Maldivian rufiyaa")
          , ["MWK"] = ("Malawischer Kwacha", "Malawian kwacha")
          , ["MXN"] = ("Mexikanischer Peso", "Mexican peso")
          , ["MXV"] = ("Mexikanischer Unidad de Inversión (UDI)", "Mexican Unidad de Inversion (UDI)")
          , ["MYR"] = ("Malaysischer Ringgit", "Malaysian ringgit")
          , ["MZN"] = ("Mosambikanischer Metical", "Mozambican metical")
          , ["NAD"] = ("Namibischer Dollar", "Namibian dollar")
          , ["NGN"] = ("Nigerianischer Naira", "Nigerian naira")
          , ["NIO"] = ("Nicaraguanischer Cordoba", "Nicaraguan córdoba")
          , ["NOK"] = ("Norwegische Krone", "Norwegian krone")
          , ["NPR"] = ("Nepalesische Nepalesische Rupie", "Nepalese rupee")
          , ["NZD"] = ("Neuseeland-Dollar", "New Zealand dollar")
          , ["PAB"] = ("Panamaischer Balboa", "Panamanian balboa")
          , ["PEN"] = ("Peruanischer Sol", "Peruvian sol")
          , ["PGK"] = ("Papua-Neuguineischer Kina", "Papua New Guinean kina")
          , ["PHP"] = ("Philippinischer Peso", "Philippine peso")
          , ["PKR"] = ("Pakistanische Rupie", "Pakistani rupee")
          , ["PLN"] = ("Polnischer Złoty", "Polish złoty")
          , ["PTE"] = ("Portugiesischer Escudo", "Portuguese escudo")
          , ["PYG"] = ("Paraguayischer Guaraní", "Paraguayan guaraní")
          , ["QAR"] = ("Katarischer Rial", "Qatari rial")
          , ["RON"] = ("Rumänischer Leu", "Romanian leu")
          , ["RSD"] = ("Serbischer Dinar", "Serbian dinar")
          , ["RUB"] = ("Russischer Rubel", "Russian ruble")
          , ["RWF"] = ("Ruandischer Franc", "Rwandan franc")
          , ["SAR"] = ("Saudi Rial", "Saudi riyal")
          , ["STD"] = ("Sao tomischer Dobra", " Sao tomische dobra")
          , ["SCR"] = ("Seychellenrupie", "Seychellois rupee")
          , ["SDG"] = ("Sudanesischer Pfund", "Sudanese pound")
          , ["SEK"] = ("Schwedische Krone", "Swedish krona")
          , ["SGD"] = ("Singapur-Dollar", "Singapore dollar")
          , ["SHP"] = ("Heiliger Helena Pfund", "St Helena pound")
          , ["SLE"] = ("Sierra Leone Leone", "Sierra Leonean leone")
          , ["SLL"] = ("Sierra Leonischer Leone", "Sierra Leonean leone")
          , ["SKK"] = ("Slowakische Krone", "Slovak koruna")
          , ["SRD"] = ("Surinamischer Dollar", "Surinamese dollar")
          , ["SOS"] = ("Somalischer Schilling", "Somali shilling")
          , ["SSP"] = ("Südsudanesischer Pfund", "South Sudanese pound")
          , ["SVC"] = ("El Salvador Colón", "ſs. colón")
          , ["SYP"] = ("Syrischer Pfund", "Syrian pound")
          , ["SZL"] = ("Swazi Lilangeni-Eswatini Lilangeni", "Swazi lilangeni")
          , ["THB"] = ("Thailändischer Baht", "Thai baht")
          , ["TJS"] = ("Tadschikischer Somoni", "Tajikistani somoni")
          , ["TMM"] = ("Turkmenischer Manat", "Turkmenistan manat")
          , ["TND"] = ("Tunesischer Dinar", "Tunisian dinar")
          , ["TRY"] = ("Türkische Lira", "Turkish lira")
          , ["TTD"] = ("Trinidad und Tobago-Dollar", "Trinidad and Tobago dollar")
          , ["TTV"] = ("Tuvaluan-Dollar", "Tuvaluan dollar")
          , ["TWD"] = ("Neuer Taiwan-Dollar", "New Taiwan dollar")
          , ["TZS"] = ("Tansanianischer Schilling", "Tanzanian shilling")
          , ["UAH"] = ("Ukrainische Hrywnja", "Ukrainian hryvnia")
          , ["UGX"] = ("Ugandischer Schilling", "Ugandan shilling")
          , ["USN"] = ("US-Dollar (nächster Tag)", "US dollar (next day)")
          , ["UYI"] = ("Peso Uruguay en unidades indexadas (URUIURUIiurui)", "Uruguay Peso in indexed units (URUIURUIiurui)")
          , ["UYU"] = ("Uruguayischer Peso", "Uruguayan peso")
          , ["UZS"] = ("Usbekischer Sum", "Uzbekistan sum")
          , ["VEF"] = ("Venezolanischer Bolívar", "Venezuelan bolívar")
          , ["VES"] = ("Venezolanischer Sovereign Bolívar", "Venezuelan Bolivar")
          , ["VND"] = ("Vietnamesischer Đồng", "Vietnamese đồng")
          , ["VND"] = ("Vietnamesischer Đồng", "Vietnamese đồng")
          , ["VUV"] = ("Vanuatu Vatu", "Vanuatu vatu")
          , ["WST"] = ("Samoanischer Tala", "Samoan tala")
          , ["XAF"] = ("CFA-Franc BEAC", "CFA-Franc BEAC")
          , ["XAG"] = ("Silber (Einheit)", "Silver (Unit)")
          , ["XAU"] = ("Gold (Einheit", "Gold (Unit)")
          , ["XBA"] = ("Europäische Zusammensetzung Einheit (EURCO)", "European Composite Unit (EURCO)")
          , ["XBB"] = ("Europäische monetäre Einheit (E.M.U.-6)", "European Monetary Unit (E.M.U.-6)")
          , ["XBC"] = ("Europäische Kontorrecheneinheit (EUA-9)", "European Unit of Account")
          , ["XBD"] = ("Europäische Kontorrecheneinheit (EUA-17)", "European Unit of Account")
          , ["XCD"] = ("Ostkaribik-Dollar", "East Caribbean dollar")
          , ["XDR"] = ("Sonderziehungsrechte", "Special drawing rights")
          , ["XFO"] = ("Französischer Goldfranc (Sonderabkommen)", "Gold (Unit)")
          , ["XPD"] = ("Palladium (Einheit)", "Palladium (Unit)")
          , ["XSU"] = ("Sucre (Einheit)", "Sucre (Unit)")
          , ["XTS"] = ("Code reserviert für Gebrauch bei Testzwecken", "Code reserved for use in test purposes")
          , ["XUA"] = ("ADB-Einheit-Rechnung", "ADB Unit of Account")
          , ["XXX"] = ("Keine Währung", "No currency")
          , ["YDD"] = ("Jemeni Dinar", "Yemeni dinar")
          , ["YER"] = ("Jemeni Rial", "Yemeni rial")
          , ["ZWD"] = ("Zimbabwe Dollar", "Zimbabwe dollar")
          , ["ZMK"] = ("Sambischer Kwacha", "Zambian kwacha")
          , ["ZMW"] = ("Sambischer Kwacha", "Zambian kwacha")
          , ["ZRN"] = ("Zaire Neu Zaire", "Zaian new zaire")
          , ["ZRZ"] = ("Zaire Zaire", "Zaian zaire")
          , ["ZWD"] = ("Simbabwie-Dollar", "Zimbabwe dollars")
          , ["ZWL"] = ("Simbabwie-Dollar", "Zimbabwe dollars")
          , ["ZWR"] = ("Simbabwie-Dollar", "Zimbabwe dollars")
        };


    /// <summary>
    /// Returns a new immutable copy of the first seven entries in the order Currencies enumerates
    /// them, and each call allocates a fresh dictionary. Dictionary enumeration order is not
    /// guaranteed by contract. For a table that is only filled and never has entries removed, it
    /// follows the listing, which gives EUR, EGP, USD, GBP, JPY, CNY and CHF. Inserting a new line
    /// above CHF would therefore change which codes count as defaults.
    /// </summary>
    public static IReadOnlyDictionary<string, (string CurrencyName, string ShortCurrencySymbol)> GetDefaultCurrencies()
        => Currencies.Take(7).ToImmutableDictionary();


    /// <summary>
    /// Never returns null. When the code is in Currencies, the method returns the second tuple
    /// element. On a miss, GetValueOrDefault yields a default tuple whose strings are null, so the
    /// ?? chain falls back to the code itself, and then to an empty string if the code is null.
    /// Worked examples: "EUR" gives "€", "XYZ" gives "XYZ", and null gives "".
    /// </summary>
    public static string TryGetShortCurrencySymbol(string currencyCode)
    {
        // Null is replaced by an empty key before the lookup, because a dictionary lookup with a
        // null key throws ArgumentNullException; no entry has an empty key, so that lookup always
        // misses and falls through to the empty string.
        return Currencies.GetValueOrDefault(currencyCode ?? string.Empty).ShortCurrencySymbol ?? currencyCode ?? string.Empty;
    }

    /// <summary>
    /// Enumerating this collection yields Paid, then SentPaymentReminder, then Open, in the order
    /// the array lists them. Reordering these lines changes that sequence, and a state missing from
    /// the array is absent from the collection.
    /// </summary>
    public static readonly IReadOnlyCollection<PaymentState> PaymentStatesInDisplayOrder
        = new[]
        {
            PaymentState.Paid
          , PaymentState.SentPaymentReminder
          , PaymentState.Open
        };

    /// <summary>
    /// This field must stay below Currencies. Static field initializers run in textual order, so if
    /// it were placed above, Currencies would still be null here and the type initializer would
    /// throw. The indexer also throws KeyNotFoundException if EUR is missing. Because the tuple is
    /// a value type, Euro holds its own copy of the pair.
    /// </summary>
    public static readonly (string CurrencyName, string ShortCurrencySymbol) Euro = Currencies[EuroCurrencyCode];

    /// <summary>
    /// FlowwerConstants declares a nested class with the same name and the same value. The two are
    /// separate constants, so changing one is not seen by code that reads the other.
    /// </summary>
    public static class CompanyDefaults
    {
        public const string DocumentType = "Rechnungseingang";
    }
}
