using UnityEngine;

/// <summary>
/// A named file held in memory by DCFileManager; setting FileBody replaces what is cached, and
/// writeCacheFile saves it.
/// </summary>
public class DCFileData
{
	public string fileName;
	object fileBody;
	
	public DCFileData(string name, object body)
	{
		fileName = name;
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
