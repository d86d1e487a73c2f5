/*
 * Login-style request built on HttpBase. Callers fill m_stSendData on the shared instance from
 * GetInstance, and Encode copies the user name and password into m_sendHashData before running the
 * base encoding. The other overrides only forward to HttpBase.
 */
namespace RallaLia.Http
{
	public class HttpTest : HttpBase
	{
		public struct ReceiveData
		{
			public long m_nUserID;
			public string m_szUserName;
			public string m_szLoginToken;
		};
		
		private static HttpTest s_HttpTest = null;
		public struct SendData
		{
			public string m_szUserName;
			public string m_szPassword;
		}
		
		public SendData m_stSendData;
		public ReceiveData m_stReceiveData;

		HttpTest()
		{ 
		}

		/// <summary>
		/// Creates the instance on first use; the constructor has no access modifier, so it is
		/// private and other code cannot make more.
		/// </summary>
		public static HttpTest GetInstance()
		{
			if (s_HttpTest == null)
			{
				s_HttpTest = new HttpTest();
			}
			return s_HttpTest;
		}

		public override void Encode()
		{
			m_sendHashData["username"] = m_stSendData.m_szUserName;
			m_sendHashData["password"] = m_stSendData.m_szPassword;
			// Both keys are set before the base call, so base.Encode sees them.
			base.Encode();
		}

		public override void Decode(string stringCode)
		{
			base.Decode(stringCode);
		}

        public override void OnRequestSuccess(string jsonString)
        {
            base.OnRequestSuccess(jsonString);
        }

        public override void OnRequestFailed(int status)
        {
            base.OnRequestFailed(status);
        }
    }
}
