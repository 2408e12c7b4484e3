/*
 * Holds a numeric result code and a message, built either directly or from a reply's code and msg
 * fields. It writes back to JSON in the same shape, so IAPResult(4, "x") gives
 * {"code":4,"msg":"x"}.
 */
using System;
using LitJson;

namespace DraveLio.IAP
{
	public class IAPResult : IResult
	{
		public static string KEY_CODE = "code";
		public static string KEY_MSG = "msg";

		private int response;
		private string message;
		
		public IAPResult (int response, string message)
		{
			this.response = response;
			this.message = message;
		}

		public IAPResult(string json) 
		{

			try {
				// A reply with no code key yields null, which Convert.ToInt32 turns into 0, that
				// is OK; a non-numeric code ends in EXCEPTION_OCCURE.
				response = Convert.ToInt32(JSONParser.getValue(KEY_CODE, json));
				message = JSONParser.getValue(KEY_MSG, json);
				Console.WriteLine("result : code > {0} , msg > {1}", response, message);
			} catch(Exception e) {
				response = ResultCode.EXCEPTION_OCCURE;
				message = "Exception occured";
				Console.WriteLine(e.ToString());
			}
		}

		public int getResponse() {
			return response;
		}
		
		public string getMessage() {
			return message;
		}
		
		public bool isSuccess() {
			return response == ResultCode.OK;
		}

		public string toJSONString()
		{
			JsonWriter jsonWriter = new JsonWriter();
			jsonWriter.WriteObjectStart();
			jsonWriter.WritePropertyName("code");
			jsonWriter.Write(response);
			jsonWriter.WritePropertyName("msg");
			jsonWriter.Write(message);
			jsonWriter.WriteObjectEnd();
			return jsonWriter.ToString();
		}
	}
}
