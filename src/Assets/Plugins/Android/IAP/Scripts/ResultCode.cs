/*
 * Numeric codes carried in each reply's code field; IAPResult.isSuccess counts only OK as success.
 */
namespace DraveLio.IAP
{
	public class ResultCode
	{
		/** 성공 */
		public static int OK = 0;
		
		/** 파라미터오류 */
		public static int PARAMETER_INVALIDATE = 2;
		
		/** 마켓통신 */
		public static int MARKET_ERROR = 3;
		
		/** 사용하지 못한 API*/
		public static int NO_SUPPORTED_API = 4;

		/** Exception Error */
		public static int EXCEPTION_OCCURE = 6;

	}
}
