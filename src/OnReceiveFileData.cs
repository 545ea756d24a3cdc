/// <summary>
/// Receives the files a storage load found; an empty array when there were none.
/// </summary>
public delegate void OnReceiveFileData(LPDataFileSaveItem[] fileSaveItems);
