/// <summary>
/// Steps of an HttpDownloader: None until started, Connecting until the response comes, then
/// Connected and Reading/HasRead for each block until Done; Error ends it on any failure.
/// </summary>
public enum HttpDownloadState
{
	None,
	Connecting,
	Connected,
	Reading,
	HasRead,
	Done,
	Error,
}
