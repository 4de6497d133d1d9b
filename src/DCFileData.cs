using UnityEngine;

/// <summary>
/// A named file held in memory by DCFileManager; setting FileBody replaces what is cached, and
/// writeCacheFile saves it.
/// </summary>
public class DCFileData
{
	object fileBody;
	
	public DCFileData(object body)
	{
		fileBody = body;
	}
	
	public object FileBody
	{
		get
		{
			return fileBody;
		}
		set
		{
			fileBody = value;
		}
	}
}
