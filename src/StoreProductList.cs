/// <summary>
/// String ids for the store code. STORE_ ids are what the app store knows and what
/// RefreshProductsValues and PurchaseSuccssesCallback switch on; INGAME_ ids are what callers pass
/// to BuyProduct, turned into STORE_ ids by GetStoreID. The number in each gold constant is the
/// gold that purchase grants, but the store ids are not in amount order: coinpackage4 is the 260
/// pack and coinpackage6 the 220 pack. Valentines and both special offers use equal ids on both
/// sides, and the piggy bank has only a store id. Two enums and six pack name strings close the
/// class.
/// </summary>
public class StoreProductList {
    public const string STORE_GOLD10_PACK_PRODUCT_ID = "coinpackage1";
    public const string STORE_GOLD55_PACK_PRODUCT_ID = "coinpackage2";
    public const string STORE_GOLD110_PACK_PRODUCT_ID = "coinpackage3";
    public const string STORE_GOLD260_PACK_PRODUCT_ID = "coinpackage4";
    public const string STORE_GOLD510_PACK_PRODUCT_ID = "coinpackage5";
    public const string STORE_GOLD220_PACK_PRODUCT_ID = "coinpackage6";
    public const string STORE_GOLD320_PACK_PRODUCT_ID = "coinpackage7";
    public const string STORE_GOLD1050_PACK_PRODUCT_ID = "coinpackage8";

    public const string STORE_SUPERSALE1_PACK_PRODUCT_ID = "supersale1";
    public const string STORE_SUPERSALE2_PACK_PRODUCT_ID = "supersale2";
    public const string STORE_SUPERSALE3_PACK_PRODUCT_ID = "supersale3";
    public const string STORE_VALENTINESOFFER_PACK_PRODUCT_ID = "valentinesoffer";
    public const string STORE_SPECIALOFFER_PACK_PRODUCT_ID = "specialoffer_1";
    public const string STORE_SPECIALOFFER_PACK_2_PRODUCT_ID = "specialoffer_2";

    public const string INGAME_GOLD10_PACK_PRODUCT_ID = "gold_10";
    public const string INGAME_GOLD55_PACK_PRODUCT_ID = "gold_55";
    public const string INGAME_GOLD110_PACK_PRODUCT_ID = "gold_110";
    public const string INGAME_GOLD220_PACK_PRODUCT_ID = "gold_220";
    public const string INGAME_GOLD260_PACK_PRODUCT_ID = "gold_260";
    public const string INGAME_GOLD320_PACK_PRODUCT_ID = "gold_320";
    public const string INGAME_GOLD510_PACK_PRODUCT_ID = "gold_510";
    public const string INGAME_GOLD1050_PACK_PRODUCT_ID = "gold_1050";

    public const string INGAME_SUPERSALE1_PACK_PRODUCT_ID = "supersale_1";
    public const string INGAME_SUPERSALE2_PACK_PRODUCT_ID = "supersale_2";
    public const string INGAME_SUPERSALE3_PACK_PRODUCT_ID = "supersale_3";
    public const string INGAME_VALENTINESOFFER_PACK_PRODUCT_ID = "valentinesoffer";
    public const string INGAME_SPECIALOFFER_PACK_PRODUCT_ID = "specialoffer_1";
    public const string INGAME_SPECIALOFFER_PACK_2_PRODUCT_ID = "specialoffer_2";

    public const string STORE_PIGGY_BANK_PRODUCT_ID = "piggybank1";

    public enum SpecialPackType {
        SpecialEssentials,
        SpecialStarter,
        SpecialSurprise,
        SpecialGrand
    };

    public enum LoyalityPackType {
        LoyalitySpecial,
        LoyalityGrand
    }

    public const string STORE_SPECIAL_ESSENTIALS_PACK = "pack_essentials";
    public const string STORE_SPECIAL_STARTER_PACK = "pack_starter";
    public const string STORE_SPECIAL_SURPRISE_PACK = "pack_surprise";
    public const string STORE_SPECIAL_GRAND_PACK = "pack_grand";

    public const string STORE_SPECIAL_LOYALITY = "pack_loy_special";
    public const string STORE_GRAND_LOYALITY = "pack_loy_grand";
}
