/*
 * Declares shared enumerations and three settings-provider interfaces that other code uses as
 * plain values and contracts; nothing here holds state or runs logic. NeuroEffect pairs each
 * effect member with a fixed integer and a display string in a DescriptionAttribute. The remaining
 * enums are small status and mode codes, and for most of them the zero member is what an
 * unassigned variable of that type holds. Several enums add alias members that reuse an existing
 * value under a second name, so either name converts to the same integer. The three provider
 * interfaces each return orientation settings for one operation, copy, join or split, from a
 * template plus differing context.
 */
namespace PhotoTestTool2 {
    /// <summary>
    /// Each effect is identified by its explicit int value, not by its position, and the values
    /// have gaps (1441 and 1448 to 1450 have no member, for example), so code must not walk effects
    /// by incrementing a number. Casting an integer with no member still compiles and yields an
    /// unnamed value, which Enum.IsDefined reports as false. The Description text is attribute
    /// metadata only and is independent of both the member name and the value, so editing one
    /// leaves the other two unchanged.
    /// </summary>
    public enum NeuroEffect : int {
        /// <summary>
        /// This is the lowest value in the enum, and no member has 0, so a default-initialised
        /// NeuroEffect holds 0, which matches no effect.
        /// </summary>
        [System.ComponentModel.Description("Wickerwork Mosaic")]
        wickerwork_mosaic = 1429,
        [System.ComponentModel.Description("Liny Comics")]
        liny_comics = 1430,
        [System.ComponentModel.Description("Lempicka")]
        lempicka = 1431,
        [System.ComponentModel.Description("Kandinsky")]
        kandinsky = 1432,
        [System.ComponentModel.Description("Renaissance Painting")]
        renaissance_painting = 1433,
        [System.ComponentModel.Description("Soft shades watercolor")]
        soft_shades_watercolor = 1434,
        [System.ComponentModel.Description("Digital oil painting")]
        digital_oil_painting = 1435,
        [System.ComponentModel.Description("Soft pastels drawing")]
        soft_pastels_drawing = 1436,
        [System.ComponentModel.Description("Paul gauguin")]
        paul_gauguin = 1437,
        [System.ComponentModel.Description("Munch")]
        munch = 1438,
        [System.ComponentModel.Description("Japanese style")]
        japanese_style = 1439,
        [System.ComponentModel.Description("Light Green Fantasy")]
        light_green_fantasy = 1440,
        /// <summary>
        /// Values skip from 1440 to 1442 here; an integer of 1441 would convert to an unnamed
        /// NeuroEffect rather than fail.
        /// </summary>
        [System.ComponentModel.Description("Neon Abstract Art")]
        neon_abstract_art = 1442,
        [System.ComponentModel.Description("Splatter Watercolor")]
        splatter_watercolor = 1443,
        [System.ComponentModel.Description("Pinkish pastel")]
        pinkish_pastel = 1444,
        [System.ComponentModel.Description("Textured Warm Colors")]
        textured_warm_colors = 1445,
        [System.ComponentModel.Description("Bluish Acrylic Painting")]
        bluish_acrylic_painting = 1446,
        [System.ComponentModel.Description("Sunset Comics")]
        sunset_comics = 1447,
        [System.ComponentModel.Description("Charcoal on toned paper")]
        charcoal_on_toned_paper = 1451,
        [System.ComponentModel.Description("Colored marble mosaic")]
        colored_marble_mosaic = 1453,
        [System.ComponentModel.Description("Eevien tan")]
        eevien_tan = 1458,
        [System.ComponentModel.Description("Golden hed kandi")]
        golden_hed_kandi = 1462,
        [System.ComponentModel.Description("Gouache abstract")]
        gouache_abstract = 1463,
        [System.ComponentModel.Description("Picassos cubism")]
        picassos_cubism = 1468,
        [System.ComponentModel.Description("Picassos still life")]
        picassos_still_life = 1469,
        [System.ComponentModel.Description("Renoir")]
        renoir = 1471,
        [System.ComponentModel.Description("Surreal turquoise")]
        surreal_turquoise = 1473,
        /// <summary>
        /// gouache_abstract (1463) and gouache_abstract_art (1505) are separate members with
        /// separate values, so a lookup by description text has to match the exact string to tell
        /// them apart.
        /// </summary>
        [System.ComponentModel.Description("Gouache Abstract Art")]
        gouache_abstract_art = 1505,
        [System.ComponentModel.Description("Cubism Acrylics")]
        cubism_acrylics = 1506,
        [System.ComponentModel.Description("Japanese Prints")]
        japanese_prints = 1507,
        [System.ComponentModel.Description("Starry Night")]
        starry_night = 1508,
        [System.ComponentModel.Description("Modern Cubistis Drawing")]
        modern_cubistis_drawing = 1509,
        [System.ComponentModel.Description("Red Marble Mosaic")]
        red_marble_mosaic = 1510,
        [System.ComponentModel.Description("Pop Art Style")]
        pop_art_style = 1511,
        [System.ComponentModel.Description("Storm Lights")]
        storm_lights = 1512,
        [System.ComponentModel.Description("Pentagon")]
        pentagon = 1513,
        [System.ComponentModel.Description("Abstract Turquoise")]
        abstract_turquoise = 1514,
        [System.ComponentModel.Description("Crayon Strokes Abstract")]
        crayon_strokes_abstract = 1515,
        [System.ComponentModel.Description("Ink on Aged Paper")]
        ink_on_aged_paper = 1534,
        [System.ComponentModel.Description("Japanese Art")]
        japanese_art = 1535,
        [System.ComponentModel.Description("Oil in Green Ochre Tints")]
        oil_in_green_ochre_tints = 1536,
        [System.ComponentModel.Description("Pencil Shavings Craft")]
        pencil_shavings_craft = 1537,
        [System.ComponentModel.Description("The Scream")]
        the_scream = 1538,
        [System.ComponentModel.Description("Yellow Dandelions")]
        yellow_dandelions = 1539,
        [System.ComponentModel.Description("Aureolin Stained Glass")]
        aureolin_stained_glass = 1547,
        [System.ComponentModel.Description("Drinko Pop")]
        drinko_pop = 1548,
        [System.ComponentModel.Description("Emerald Green Abstract")]
        emerald_green_abstract = 1549,
        [System.ComponentModel.Description("Kid Pointillism")]
        kid_pointillism = 1550,
        [System.ComponentModel.Description("Raw Umber on Canvas")]
        raw_umber_on_canvas = 1551,
        [System.ComponentModel.Description("Sense of Drawing")]
        sense_of_drawing = 1552,
        /// <summary>
        /// Values jump from 1552 to 1658 at this member, so nothing in between is defined.
        /// </summary>
        [System.ComponentModel.Description("Vivid Lettucce")]
        vivid_lettucce = 1658,
        [System.ComponentModel.Description("Graffiti")]
        graffiti = 1659,
        [System.ComponentModel.Description("Woodburning")]
        woodburning = 1660,
        [System.ComponentModel.Description("Lyrical Abstraction")]
        lyrical_abstraction = 1661,
        [System.ComponentModel.Description("Lucent Pebbles")]
        lucent_pebbles = 1662,
        [System.ComponentModel.Description("Grunge Violet")]
        grunge_violet = 1663,
        [System.ComponentModel.Description("Motley Painting")]
        motley_painting = 1664,
        [System.ComponentModel.Description("Ultramarine Sky")]
        ultramarine_sky = 1665,
        [System.ComponentModel.Description("Caramel Mood")]
        caramel_mood = 1668,
        [System.ComponentModel.Description("Chalky Grounds")]
        chalky_grounds = 1669,
        [System.ComponentModel.Description("Coffee News")]
        coffee_news = 1670,
        [System.ComponentModel.Description("Crimson Sugar")]
        crimson_sugar = 1671,
        [System.ComponentModel.Description("Glowing Neon")]
        glowing_neon = 1672,
        [System.ComponentModel.Description("On the Bright Side")]
        on_the_bright_side = 1673,
        [System.ComponentModel.Description("Paper Art")]
        paper_art = 1674,
        [System.ComponentModel.Description("Vintage Wood Print")]
        vintage_wood_print = 1675,
        [System.ComponentModel.Description("Evergreen")]
        evergreen = 1743,
        [System.ComponentModel.Description("Gingerbread")]
        gingerbread = 1744,
        [System.ComponentModel.Description("Glaring Glory")]
        glaring_glory = 1745,
        [System.ComponentModel.Description("Whimsicality")]
        whimsicality = 1746,
        [System.ComponentModel.Description("Winter Night")]
        winter_night = 1747,
        [System.ComponentModel.Description("Wonderland")]
        wonderland = 1748,
        [System.ComponentModel.Description("Merry Fir Needles")]
        merry_fir_needles = 1752,
        [System.ComponentModel.Description("Bokeh Bubbles")]
        bokeh_bubbles = 1753,
        [System.ComponentModel.Description("Azure Sparkles")]
        azure_sparkles = 1754,
        [System.ComponentModel.Description("Orange Sunset")]
        orange_sunset = 1755,
        [System.ComponentModel.Description("Nighty Night")]
        nighty_night = 1756,
        [System.ComponentModel.Description("Fond Memories")]
        fond_memories = 1757,
        [System.ComponentModel.Description("Chilly Morning")]
        chilly_morning = 1761,
        [System.ComponentModel.Description("Sugarhouse Tiles")]
        sugarhouse_tiles = 1762,
        [System.ComponentModel.Description("Bavarian Forest")]
        bavarian_forest = 1773,
        [System.ComponentModel.Description("Botanika")]
        botanika = 1774,
        [System.ComponentModel.Description("Down to Earth")]
        down_to_earth = 1775,
        [System.ComponentModel.Description("Golden Moment")]
        golden_moment = 1776,
        [System.ComponentModel.Description("Hoar Frost Coating")]
        hoar_frost_coating = 1777,
        [System.ComponentModel.Description("Midsummer Mystery")]
        midsummer_mystery = 1778,
        [System.ComponentModel.Description("Psychedelic Dream")]
        psychedelic_dream = 1779,
        [System.ComponentModel.Description("Sea Foam")]
        sea_foam = 1780,
        [System.ComponentModel.Description("Smoke and Mirrors")]
        smoke_and_mirrors = 1781,
        [System.ComponentModel.Description("Snowy Veil")]
        snowy_veil = 1782,
        [System.ComponentModel.Description("Soft Shadings")]
        soft_shadings = 1783,
        [System.ComponentModel.Description("Up and Up")]
        up_and_up = 1784,
        [System.ComponentModel.Description("Watercolor Mosaic")]
        watercolor_mosaic = 1785,
        [System.ComponentModel.Description("Tranquillity")]
        tranquillity = 1791,
        [System.ComponentModel.Description("Rusty Patterns")]
        rusty_patterns = 1792,
        [System.ComponentModel.Description("Endless Ripples")]
        endless_ripples = 1793,
        [System.ComponentModel.Description("Enigma")]
        enigma = 1794,
        [System.ComponentModel.Description("Airy Aquarelle")]
        airy_aquarelle = 1795,
        [System.ComponentModel.Description("Good Karma")]
        good_karma = 1796,
        [System.ComponentModel.Description("Denim Stories")]
        denim_stories = 1797,
        [System.ComponentModel.Description("Feathery Clouds")]
        feathery_clouds = 1798,
        [System.ComponentModel.Description("Gold Rush")]
        gold_rush = 1799,
        [System.ComponentModel.Description("Lavender Water")]
        lavender_water = 1800,
        [System.ComponentModel.Description("Tender Touch")]
        tender_touch = 1801,
        [System.ComponentModel.Description("Pop Art on Canvas")]
        pop_art_on_canvas = 1818,
        [System.ComponentModel.Description("Surreal Ink and Tea")]
        surreal_ink_and_tea = 1820,
        [System.ComponentModel.Description("Below Zero")]
        below_zero = 1828,
        [System.ComponentModel.Description("Bewitched")]
        bewitched = 1829,
        [System.ComponentModel.Description("Cerulean Blue")]
        cerulean_blue = 1830,
        [System.ComponentModel.Description("Eyes of Pharaoh")]
        eyes_of_pharaoh = 1831,
        [System.ComponentModel.Description("Fever")]
        fever = 1832,
        [System.ComponentModel.Description("Icy Hot")]
        icy_hot = 1833,
        [System.ComponentModel.Description("Liquid Time")]
        liquid_time = 1834,
        [System.ComponentModel.Description("No More Sorrow")]
        no_more_sorrow = 1835,
        [System.ComponentModel.Description("Prickly Nonsense")]
        prickly_nonsense = 1836,
        [System.ComponentModel.Description("Rock and Roll")]
        rock_and_roll = 1837,
        [System.ComponentModel.Description("Rough Lines")]
        rough_lines = 1838,
        [System.ComponentModel.Description("Silk Lilies")]
        silk_lilies = 1839,
        [System.ComponentModel.Description("Soft Spot")]
        soft_spot = 1840,
        [System.ComponentModel.Description("Surreal Green")]
        surreal_green = 1841,
        [System.ComponentModel.Description("Think Pink")]
        think_pink = 1842,
        /// <summary>
        /// From here to happiness4 the member names do not follow their description text the way
        /// most earlier members do, so a member cannot be found by lower-casing its description and
        /// replacing spaces with underscores; only the integer and the attribute tie the two
        /// together.
        /// </summary>
        [System.ComponentModel.Description("Retro in Blue")]
        fear_1 = 1888,
        [System.ComponentModel.Description("Violet Fading")]
        anger_3 = 1889,
        [System.ComponentModel.Description("Sensation")]
        anger_5 = 1890,
        [System.ComponentModel.Description("Twilight Riddle")]
        fear_2 = 1892,
        [System.ComponentModel.Description("Joyful Day")]
        surprise_1 = 1894,
        [System.ComponentModel.Description("Almost Art")]
        happiness4 = 1895,
        [System.ComponentModel.Description("Purple Breeze")]
        purple_breeze = 1983,
        [System.ComponentModel.Description("Orrange")]
        orrange = 1984,
        [System.ComponentModel.Description("Mellow Yellow")]
        mellow_yellow = 1985,
        [System.ComponentModel.Description("Autumn Calm")]
        autumn_calm = 1986,
        [System.ComponentModel.Description("Firestorm")]
        firestorm = 1987,
        [System.ComponentModel.Description("Fresh Aquarelle")]
        fresh_aquarelle = 1988,
        [System.ComponentModel.Description("Lavender Mallow")]
        lavender_mallow = 1989,
        [System.ComponentModel.Description("Lily of the Valley")]
        lily_of_the_valley = 1990,
        [System.ComponentModel.Description("Lightness of Being")]
        lightness_of_being = 1991,
        [System.ComponentModel.Description("Code Rouge")]
        code_rouge = 1992,
        [System.ComponentModel.Description("Matte Art")]
        matte_art = 1993,
        [System.ComponentModel.Description("Colour Splash")]
        colour_splash = 1994,
        [System.ComponentModel.Description("More Light")]
        more_light = 2006,
        [System.ComponentModel.Description("Gonzo")]
        gonzo = 2007,
        [System.ComponentModel.Description("Day at the Beach")]
        day_at_the_beach = 2008,
        [System.ComponentModel.Description("Fuchsia")]
        fuchsia = 2009,
        [System.ComponentModel.Description("Honey Meadow")]
        honey_meadow = 2010,
        [System.ComponentModel.Description("Feeling Sepia")]
        feeling_sepia = 2011,
        [System.ComponentModel.Description("Lilac Mist")]
        lilac_mist = 2012,
        [System.ComponentModel.Description("Under the Sea")]
        under_the_sea = 2013,
        [System.ComponentModel.Description("Through the Ages")]
        through_the_ages = 2014,
        [System.ComponentModel.Description("Summer Citrus")]
        summer_citrus = 2015,
        [System.ComponentModel.Description("Happy Days")]
        happy_days = 2189,
        [System.ComponentModel.Description("Patch Patch")]
        patch_patch = 2190,
        [System.ComponentModel.Description("Melting Reality")]
        melting_reality = 2191,
        [System.ComponentModel.Description("Where Grass is Greener")]
        where_grass_is_greener = 2192,
        [System.ComponentModel.Description("Red Tide")]
        red_tide = 2193,
        [System.ComponentModel.Description("Invisible Thread")]
        invisible_thread = 2194,
        [System.ComponentModel.Description("Viva la Lemon")]
        viva_la_lemon = 2195,
        [System.ComponentModel.Description("Purity")]
        purity = 2196,
        [System.ComponentModel.Description("On a Clear Day")]
        on_a_clear_day = 2197,
        [System.ComponentModel.Description("Liquid Blue")]
        liquid_blue = 2198,
        [System.ComponentModel.Description("Vanishing Dreams")]
        vanishing_dreams = 2199,
        [System.ComponentModel.Description("Purple Aqua Art")]
        purple_aqua_art = 2200,
        [System.ComponentModel.Description("Weightlessness")]
        weightlessness = 2201,
        [System.ComponentModel.Description("Wood Carving")]
        wood_carving = 2202,
        [System.ComponentModel.Description("All Clear Now")]
        all_clear_now = 2531,
        [System.ComponentModel.Description("Dim Light")]
        dim_light = 2532,
        [System.ComponentModel.Description("Home Sweet Home")]
        home_sweet_home = 2533,
        [System.ComponentModel.Description("Inflammable")]
        inflammable = 2534,
        [System.ComponentModel.Description("Living in the Moment")]
        living_in_the_moment = 2535,
        [System.ComponentModel.Description("On Dangerous Ground")]
        on_dangerous_ground = 2536,
        [System.ComponentModel.Description("Rough Diamond")]
        rough_diamond = 2537,
        [System.ComponentModel.Description("Salmonberry")]
        salmonberry = 2538,
        [System.ComponentModel.Description("Sands of Time")]
        sands_of_time = 2539,
        [System.ComponentModel.Description("Sweet Tooth")]
        sweet_tooth = 2540,
        [System.ComponentModel.Description("Tesserae")]
        tesserae = 2541,
        [System.ComponentModel.Description("Thriller")]
        thriller = 2542,
        [System.ComponentModel.Description("Viridian")]
        viridian = 2543,
        [System.ComponentModel.Description("Yellow Brick Road")]
        yellow_brick_road = 2544,
        /// <summary>
        /// This last block is written in descending order, 2802 down to 2793. Declaration order has
        /// no effect on the values, and Enum.GetValues returns members sorted by value, so it lists
        /// these in ascending order, not in the order written here.
        /// </summary>
        [System.ComponentModel.Description("Textured Indigo")]
        textured_indigo = 2802,
        [System.ComponentModel.Description("Smudged Lines")]
        smudged_lines = 2801,
        [System.ComponentModel.Description("Salted Caramel")]
        salted_caramel = 2800,
        [System.ComponentModel.Description("Oranginal")]
        oranginal = 2799,
        [System.ComponentModel.Description("Old As New")]
        old_as_new = 2798,
        [System.ComponentModel.Description("Nothing to Hide")]
        nothing_to_hide = 2797,
        [System.ComponentModel.Description("Into The Blue")]
        into_the_blue = 2796,
        [System.ComponentModel.Description("Just Be Cool")]
        just_be_cool = 2795,
        [System.ComponentModel.Description("Hope Springs Eternal")]
        hope_springs_eternal = 2794,
        [System.ComponentModel.Description("Green&Go")]
        green_go = 2793,
    }

    /// <summary>
    /// Save is 0 and so is the default for an unassigned SaveMode; SaveAs is the only other value.
    /// </summary>
    public enum SaveMode : int {
        Save = 0,
        SaveAs = 1,
    }

    /// <summary>
    /// OK (0) is the only success code and also the default, while 1 to 15 each name one distinct
    /// failure, so a caller that needs only pass or fail can compare against OK.
    /// </summary>
    public enum TemplateValidationResult : int {
        OK = 0,
        MissingIndices = 1,
        MissingZeroIndex = 2,
        InvalidSeriesOfIndices = 3,
        InvalidMaximumIndex = 4,
        WrongLocalTime = 5,
        NoTimeServerResponce = 6,
        DynamicMaskWithDisabledSource = 7,
        OneFrameAnimationIsNotSupported = 8,
        MissingDynamicMaskSourceIndex = 9,
        StickerMaskNoRasterization = 10,
        StickerMaskInvalidMethodOrder = 11,
        DynamicPositionCyclicMasksDependencies = 12,
        IncompatibleMethods = 13,
        FixedRatioInFilter = 14,
        LocalMaskNoMaskOnSource = 15,
    }

    /// <summary>
    /// RUSSIAN is 1 and ENGLISH is 2, with no member for 0, so an unassigned UILanguage names
    /// neither language. Each Description pairs a display name with a culture tag, ru-RU or en-US.
    /// </summary>
    public enum UILanguage : int {
        [System.ComponentModel.Description("Русский ru-RU")]
        RUSSIAN = 1,
        [System.ComponentModel.Description("English en-US")]
        ENGLISH = 2,
        // The language menu's names
        Russian = RUSSIAN,
        /// <summary>
        /// Like Russian above, this alias has the same integer as its upper-case twin, so
        /// Enum.ToString on 1 or 2 may return either spelling; compare values, not names.
        /// </summary>
        English = ENGLISH,
    }
}

namespace PhotoTestTool2.Core {
    /// <summary>
    /// Copy settings come from the template plus the project identified only by its name as a
    /// string, unlike the join provider, which takes the project object.
    /// </summary>
    public interface ICopyOrientationSettingsProvider {
        CopyOrientationSettings GetSettings(TemplateExport.TemplateInfo templateInfo, string projectName);
    }

    /// <summary>
    /// Join settings depend on both the Ptt2Project instance and the template.
    /// </summary>
    public interface IJoinOrientationSettingsProvider {
        JoinOrientationSettings GetSettings(Project.Ptt2Project project, TemplateExport.TemplateInfo template);
    }

    /// <summary>
    /// Split settings are derived from the template alone, with no project argument.
    /// </summary>
    public interface ISplitOrientationSettingsProvider {
        SplitOrientationSettings GetSettings(TemplateExport.TemplateInfo template);
    }

    /// <summary>
    /// success is 0, so a TPLProcessingState that was never assigned reads as success; code that
    /// must tell unset apart from succeeded has to track that separately.
    /// </summary>
    public enum TPLProcessingState : int {
        success = 0,
        fail = 1,
        canceled = 2,
    }

    /// <summary>
    /// VALID is 0 and the default, and RETRY and SKIPPED are outcomes beyond the pass and fail
    /// pair. Ok is an alias of VALID, so both names compare equal, and Enum.ToString on 0 may
    /// produce either name.
    /// </summary>
    public enum ValidationResult : int {
        VALID = 0,
        INVALID = 1,
        RETRY = 2,
        SKIPPED = 3,
        // The main window's name
        Ok = VALID,
    }
}
