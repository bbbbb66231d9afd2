namespace Twitter
{
	/// <summary>
	/// Callbacks for the OAuth token steps and for posting. success reports whether the request
	/// worked.
	/// </summary>
	public delegate void AccessTokenCallback	( bool success , AccessTokenResponse response ) ;
	public delegate void PostTweetCallback		( bool success ) ;
	public delegate void RequestTokenCallback	( bool success , RequestTokenResponse response ) ;
	
	/// <summary>
	/// Response to the API Request for RequestToken
	/// </summary>
	/// <remarks>
	/// Only concerned about OAuth token and secret for storage
	/// </remarks>
	public class RequestTokenResponse {
		public string Token
		{
			get; set;
		}
		public string TokenSecret
		{
			get; set;
		}
	}

	/// <summary>
	/// Response to the API Request for AccessToken
	/// </summary>
	public class AccessTokenResponse {
		public string Token
		{
			get; set;
		}
		public string TokenSecret
		{
			get; set;
		}
		/// <summary>
		/// UserId and ScreenName identify the account that granted the access token.
		/// </summary>
		public string UserId
		{
			get; set;
		}
		public string ScreenName
		{
			get; set;
		}
	}
}
