/// <summary>
/// Abstract base for response parsers, holding the key names used both for outgoing form fields,
/// such as the hash, identifier, game and resolution sent by BannerManager, and for keys read from
/// decoded replies. Subclasses implement Parse for raw bytes and for text and return a MessageJSON
/// subtype filled from those keys. The keys are public static fields that are not readonly, so
/// assigning one changes the name for every parser and request at once. Some keys share text:
/// FIELD_OFFER_DESC and FIELD_BANNER_DESC are both "description", and both enable keys are
/// "enable". The constructor is protected, so only subclasses create instances.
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
	
	public static string FIELD_STORE = "store";
	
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

	public static string FIELD_BANNER_INFO = "arrBannerInfo";

	public static string FIELD_RESOLUTION = "resolution";
	
	public static string FIELD_ID_BANNER = "idBanner";

	public static string FIELD_LINK = "link";

	public static string FIELD_BANNER_DESC = "description";

	public static string FIELD_BANNER_EX_VERSION = "ex";

	public static string FIELD_BANNER_FEATURED = "featured";
	
	public abstract MessageJSON Parse(byte[] json);
	
	public abstract MessageJSON Parse(string json);
	
	protected ParseJSON()
	{
	}
}
