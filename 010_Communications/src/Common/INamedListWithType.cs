/*
 * Name-keyed collection whose lookup also returns a type string, plus translated names and a
 * write-only indexer.
 */
using System;

namespace Communications.Common
{
	public interface INamedListWithType
	{
		string    Get(string name, out string objType);
		string    GetTranslatedName(String name);
		string[]  Names { get;}
		object    this[string name]{set;}
	}
}
