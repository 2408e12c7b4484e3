/*
 * Names the JSON keys for item, user, store and locale data in purchase requests. The code here
 * reads the product from item JSON with PRODUCT_ID, and FacebookRaven reads the user id with
 * ACCOUNT_SEQ.
 */
using System;

namespace DraveLio.IAP
{
	/// <summary>
	/// The keys are public static fields rather than constants, so an assignment at runtime changes
	/// the key for every reader.
	/// </summary>
	public class ItemKeys
	{
		/** Application Id의 Key */
		public static string APP_ID = "applicationId";
		
		/** Application Name의 Key */
		public static string APP_NAME = "applicationName";

		/** 사용자 이름(닉네임)의 Key */
		public static string USER_NAME = "userName";

		/** 사용자 아이디의 Key */
		public static string USER_ID = "userId";

		/** 360 아이디의 Key */
		public static string QIHOO_USER_ID = "qihooUserId";

		/** 상품 ID의 Key */
		public static string PRODUCT_ID = "productId";

		/** 상품 명의 Key */
		public static string PRODUCT_NAME = "productName";

		/** 상품 가격의 Key */
		public static string AMOUNT = "amount";	
		
		/** 재화 지급 비율의 Key */
		public static string RATE = "rate";
		
		/** OAuth2.0 Token의 Key */
		public static string ACCESS_TOKEN = "accessToken";

		/** 거래완료 후 게임서버 노티를 수신할 서버의 URL의 Key */
		public static string NOTIFY_URL = "notifyUrl";
		
		/** 결제 진행 후 성공 시 이동되는 URL의 Key */
		public static string SUCC_URL = "succUrl";
		
		/** 결제 진행 후 실패 시 이동되는 URL의 Key */
		public static string ERROR_URL = "errorUrl";		
		
		/** 종합몰 URL의 Key */
		public static string BASE_URL = "baseUrl";
		
		/** 서버목록가져오기 URL의 Key */
		public static string INIT_URL = "initUrl";
		
		/** 가로모드/세로모드의 Key */
		public static string IS_SCREEN_ORIENTATION_LANDSCAPE = "isLandscape";
		
		/** 확장 파라미터 1의 Key */
		public static string EXT_PARAM_1 = "extraParam1";
		
		/** 확장 파라미터 2의 Key */
		public static string EXT_PARAM_2 = "extraParam2";

		/** 기기ID의 Key */
		public static string DEVICE_ID = "deviceId";

		/** 채널 사이트 코드의 Key */
		public static string CHNL_SITE_CD= "channelSiteCode";

		/** 채널 사이트 ID의 Key */
		public static string CHNL_SITE_ID = "channelSiteID";

		/** 계정의 시리얼 넘버 */
		public static string ACCOUNT_SEQ = "accountSeq";

		/** 현지화 처리를 위한 파라미터 Key */
		public static string LOCALE = "locale";
		
		/** 링 충전을 완료한 이후에 보여질 화면 */
		public static string IS_FLASHBACK = "isFlashback";

		/** 멤버쉽 플랫폼 코드(IAP,FB,GP,GM...) */
		public static string PLATFORM_CD = "PlatformCD";

		/// <summary>
		/// From here on the key spellings start with a capital letter, and some differ from the
		/// field name (NATION_CD is Nation, LANG_CD is Language); key lookups are case-sensitive,
		/// so the JSON must use these exact spellings.
		/// </summary>
		public static string PLATFORM_ID = "PlatformID";

		/** 네셔널 스토어 코드(GG,AM,IS,GI...) */
		public static string STORE_CD = "StoreCD";

		/** 국가 코드(US,HK,KR,JP,CN...) */
		public static string NATION_CD = "Nation";

		/** 주 코드(BJ,SH,CA...) */
		public static string STATE_CD = "StateCD";

		/** 언어 코드(ok,ja,zh,en...) */
		public static string LANG_CD = "Language";

	}
}
