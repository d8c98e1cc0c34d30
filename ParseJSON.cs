/// <summary>
/// Defines how JSON, given either as raw bytes or as text, is turned into a MessageJSON, and leaves
/// the decoding itself to derived classes. The static strings are JSON key names for
/// implementations to look values up by. Six of them (error, msgError, userName, product, id,
/// trackVersion) match MessageJSON fields; the others name keys for track lists, special offers,
/// DNS lists and domain lists. FIELD_DNS_BLACK_LIST_ENABLE and FIELD_CHECK_DOMAIN_ENABLE hold the
/// same key, "enable", so the key alone does not tell them apart. The fields are public and not
/// readonly, so any code can change a key at runtime, and that change applies to every parser.
/// </summary>
public abstract class ParseJSON
{
    public static string FIELD_HASH = "hash";
    public static string FIELD_CODE_REDEEM = "code";
    public static string FIELD_EMAIL = "email";
    public static string FIELD_ERROR = "error";
    public static string FIELD_MSG_ERROR = "msgError";
    public static string FIELD_USER_NAME = "userName";
    public static string FIELD_GAME_ITEMS = "items";
    public static string FIELD_GAME_NAME = "game";
    public static string FIELD_GAME_PRODUCT = "product";
    public static string FIELD_ID = "id";
    public static string FIELD_NUM_PAGES = "numPages";
    public static string FIELD_TOTAL_TRACKS = "totalTracks";
    public static string FIELD_TRACK_INFO = "arrTrackInfo";
    public static string FIELD_ID_USER_TRACK = "idUserTrack";
    public static string FIELD_DT_INSERT = "dtInsert";
    public static string FIELD_DT_UPDATE = "dtUpdate";
    public static string FIELD_CREATED_BY = "createdBy";
    public static string FIELD_NAME = "name";
    public static string FIELD_BEST_LAP = "bestLap";
    public static string FIELD_IDENTIFIER = "identifier";
    public static string FIELD_COUNTRY = "country";
    public static string FIELD_CONTENT = "content";
    public static string FIELD_URL = "url";
    public static string FIELD_DOWNLOADED = "downloaded";
    public static string FIELD_RATING_AVERAGE = "ratingAverage";
    public static string FIELD_PLATFORM = "platform";
    public static string FIELD_VERSION = "version";
    public static string FIELD_TRACK_VERSION = "trackVersion";
    public static string FIELD_TRACK_WINNER = "trackWinner";
    public static string FIELD_OFFER_INFO = "arrSpecialOfferInfo";
    public static string FIELD_ID_OFFER = "idSpecialOffer";
    public static string FIELD_OFFER_DESC = "description";
    public static string FIELD_OFFER_ACTIVATED = "activated";
    public static string FIELD_DNS_BLACK_LIST_INFO = "arrDNSInfo";
    public static string FIELD_DNS_BLACK_LIST_IP = "ip";
    public static string FIELD_DNS_BLACK_LIST_ENABLE = "enable";
    public static string FIELD_CHECK_DOMAIN_INFO = "arrDomainInfo";
    public static string FIELD_CHECK_DOMAIN = "domain";
    public static string FIELD_CHECK_DOMAIN_ENABLE = "enable";
    // -------------------------------------------------------------

    // Interface externa
    public abstract MessageJSON Parse(byte[] json);
    public abstract MessageJSON Parse(string json);

    // -------------------------------------------------------------
}
