/*
 * Plain data holders: a configuration with a list of entries, each pairing a filename and type
 * name with an id.
 */
using System.Collections.Generic;

public class GameDataConfiguration 
{	
	public string DateGenerated;
	public string Namespace;
	public List<GameDataTypeInfo> Types;
}

public class GameDataTypeInfo
{
	public string Filename;
	public string TypeName;
	public long TypeId;
}
