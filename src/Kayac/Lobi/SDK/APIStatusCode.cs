namespace Kayac.Lobi.SDK{
	/// <summary>
	/// http://lobi.co.jp/sdk/document/apispec/util#PingCallback
	/// <para> PingCallback ->  if(APIStatusCode.StatusCode == APIStatusCode.StatusCodeSuccess) { Success }
	/// </para> 
	/// 
	/// <para> PingCallback ->  if(APIStatusCode.StatusCode == APIStatusCode.StatusCodeSuccess) { Success }
	/// </para> 
	/// </summary>
	public enum  APIStatusCode
	{ 
    	/**
     	* Success
     	*/
    	Success = 0,
 
    	/**
     	* Error has occurred at network level
     	*/
    	NetworkError = 100,
 
    	/**
     	* Status of response was not success
     	*/
    	ResponseError = 101,
 
    	/**
    	* Fatal error
    	*/
    	FatalError = 102
	}
}
