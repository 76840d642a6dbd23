/*
 * Enumerates URL environments, URL source kinds, HTTP request states, file kinds and work states,
 * each numbered implicitly from zero.
 */
using ICSharpCode.SharpZipLib.Zip;

public enum UrlType
{
	
	Test,
	PreRelease,
	Release

}
public enum UrlTypeLine
{
	URL_STREAM,
	URL_LOCAL,
	URL_HTTP
}

public enum HttpReqState
{
	HRS_CONNECTING,
	HRS_SUCCESS,
	HRS_FAILURE
}

public enum HttpFileType
{
	HFT_UNKNOWN,
	HFT_ZIP,
	HFT_APK,
	HFT_SIMPLE
}

public enum WorkState
{
	HS_SUCCESS,
	HS_FAILURE,
	HS_DOWNLOAD,
	HS_COMPLETED,
	HS_DECOMPRE ,
	HS_TIMEOUT,
	HS_FINISHED
	
}
