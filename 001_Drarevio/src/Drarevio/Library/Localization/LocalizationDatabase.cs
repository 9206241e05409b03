using UnityEngine;
using LumenWorks.Framework.IO.Csv;

using Drarevio.Library.Event;
using Drarevio.Library.Initializer;

namespace Drarevio.Library.Localization
{
	using Drarevio.Library.Pattern;

    using System.IO;
    using System.Collections;
	using System.Text;
	using System;

	using System.Collections.Generic;
	
	/// <summary>
	/// Parses the CSV text into key, then culture, then text. The text comes from a patch if one
	/// set LocalizationTextDatabase first, otherwise from the bundled resource.
	/// </summary>
	public class LocalizationDatabase : Drarevio.Library.Pattern.SingletonGeneric<LocalizationDatabase>, IInitializerTaskComplete
	{
		#region Public Static Variables

		public const string LocalizationTextDatabaseFullPath = "Localization/localization-db";
		public const string LocalizationTextDatabaseFileName = "localization-db";
		
		public string LocalizationTextDatabase
		{
			get; private set;
		}

		//deliberately use list string instead of enum so it would be easy to convert
		private List<string> languageKeyRTL = new List<string>
		{
			"iw"	//Hebrew
		};
		
		#endregion

		public System.Action OnCompleteCallback;

		#region Patch System Methods
		
		/// <summary>
		/// LoadDatabase returns early once Database exists, so a patch only counts if it is
		/// downloaded before the first load.
		/// </summary>
		private System.Collections.IEnumerator ApplyPatch()
		{
			LoadDatabase();
			yield return null;
		}
		
		//create a seprated func for wrap coroutine in case there's no patch
		private bool hasPatch = false;
		
		//coroutine to load the patched text asset
		private IEnumerator LoadPatch(string patchURL)
		{
			hasPatch = false;
			
			//WWW loader available to only certain amount of request at the same time
			while (!WWWProvider.IsReady)
			{
				yield return new WaitForFixedUpdate();
			}
			
			using (WWW www = WWWProvider.GetWWW(patchURL))
			{
				yield return www;
				
				// On a download error the text is left as it was, so ApplyPatch falls back to the
				// bundled database.
				if (!string.IsNullOrEmpty(www.error))
				{
					yield break; 				//if download patch file error, hrm...Just ignored
				}
				
				AssetBundle bundle = www.assetBundle;
				// A download that is not an asset bundle is ignored the same way.
				if (bundle == null)
				{
					yield break;
				}
				TextAsset localizedTextAsset = bundle.Load(LocalizationTextDatabaseFileName, typeof(TextAsset)) as TextAsset;
				
				// A bundle without the text asset also leaves the current text in place.
				if (localizedTextAsset != null)
				{
					LocalizationTextDatabase = localizedTextAsset.text;
				}
				
				hasPatch = true;												//is true when patching has completed
				
				// Unload(false) releases the bundle but keeps loaded assets; the text has already
				// been copied out.
				bundle.Unload(false);
			}
			
			yield return null;
		}
		
		/// <summary>
		/// Download and parse must run in this order, or the bundled text would be parsed before
		/// the patch text arrives.
		/// </summary>
		public IEnumerator LoadDatabaseWithPatch(MonoBehaviour coroutine, string patchURL)
		{
			yield return coroutine.StartCoroutine(LoadPatch(patchURL));
			yield return coroutine.StartCoroutine(ApplyPatch());
		}
		
		#endregion
		
		#region Initializer Task Complete
		
		System.Action<IInitializerTaskComplete, bool> IInitializerTaskComplete.OnCompleteCallback { get; set; }
		
		#endregion

		//all localization database in this class will contain Key, if not there has to be something wrong
		//since I am use the Localizable object label key as a master refer, the 'Key' here
		//will never be string.Empty or Null
				
		public Dictionary<string, Dictionary<string, string>> Database {get; private set; }
		
		public IInitializerTaskComplete Initializer { get { return this; } }
		public void LoadDatabase()
		{
			//just prevent the user from loading twice
			if(Database != null)
			{
				return;
			}
			
			List<string> duplicatedKeys = new List<string>();
			
			// Database is assigned before parsing, so any later call returns early even if this
			// one throws.
			Database = new Dictionary<string, Dictionary<string, string>>();
			
			if(string.IsNullOrEmpty(LocalizationTextDatabase))
			{
				// Reached when no patch text was set, or when the patch asset had empty text.
				TextAsset localizationTextDB_Default = Resources.Load(LocalizationTextDatabaseFullPath) as TextAsset;
				LocalizationTextDatabase = localizationTextDB_Default.text;				
			}
			
			using(StringReader sReader = new StringReader(LocalizationTextDatabase))
			{
				// true means the first record is the header row; its names become the culture
				// codes below.
				using (CsvReader databaseCsvReader = new CsvReader(sReader, true))
				{
					int fieldCount = databaseCsvReader.FieldCount;
					string[] headers = databaseCsvReader.GetFieldHeaders();
					
					int rowCounter = 0;
					while(databaseCsvReader.ReadNextRecord())
					{
						rowCounter++;
						// Column 2 must hold the key in the sheet layout.
						string key = databaseCsvReader[2];
						
						//this is an empty line, ignore the whole row
						if(string.IsNullOrEmpty(key))
						{
							continue;
						}
						else
						{
							//Check if contains any duplicated keys
							if(Database.ContainsKey(key) == true)
							{
								//trace what keys has been duplicated
								duplicatedKeys.Add(string.Format("{0} {1}", rowCounter, key));
							}
							else
							{
								Database.Add(key, new Dictionary<string, string>());
								// Every header not skipped below is taken as a culture code,
								// including the key column's own header.
								for(int i = 0; i < fieldCount; i++)
								{
									string fieldName = headers[i];
									string content = databaseCsvReader[i];
									
									#region Skip wasted columns
									
									//there are some wasted column
									//so the culture will start from the correct direction
									if(fieldName == "class")
									{
										continue;
									}
									//there are some developer notes
									else if(fieldName == "notes")
									{
										continue;
									}
									//meant to be used as tip for CD
									else if(fieldName == "description")
									{
										continue;
									}
									//mabye the serial number, before condition checking
									else if(fieldName == "s/n")
									{
										continue;
									}
									
									#endregion
									
									string culture = fieldName;
									
									//other wise, its a valid tag, use 'Contains' for extendablility
									if(languageKeyRTL.Contains(culture))
									{	
										//add reversed string language code INTO database
										Database[key].Add( culture, ReverseLTRContents(ref content) );
									}
									else
									{
										Database[key].Add(culture, content);
									}
								
								}
							}
						}
						
					}
				}
			}
			
			if(duplicatedKeys.Count > 0)
			{
				System.Text.StringBuilder sbDuplicate = new System.Text.StringBuilder();
				foreach(string line in duplicatedKeys)
				{
					sbDuplicate.AppendLine(line);
				}
			}
			
			//notify other static class that has been waiting for this task and depending on it, that its completed
			if(this.Initializer != null && 
			   this.Initializer.OnCompleteCallback != null)
			{
				this.Initializer.OnCompleteCallback(this.Initializer, true);
			}
		}
		
		/// <summary>
		/// Only the Hebrew block, 1424 to 1535 (U+0590 to U+05FF), counts as right to left; digits,
		/// Latin and everything else count as left to right.
		/// </summary>
		private bool GetIsCharacterLeftToRight(uint characterCode)
		{
			bool isLeftToRight = true;
			
			//https://en.wikipedia.org/wiki/RTL/LTR_marks
			//http://r12a.github.io/scripts/hebrew/unicode2.html
			isLeftToRight = isLeftToRight  && !( 1424 <= characterCode && characterCode <= 1535);//Hebrew Sign https://en.wikipedia.org/wiki/Unicode_bidirectional_algorithm#List_of_possible_BIDI_directions
			
			return isLeftToRight;
		}
		
		/// <summary>
		/// A character in this list cannot start a left-to-right run, but it can continue one once
		/// started.
		/// </summary>
		private List<char> symbolsList = new List<char>(" !\"#$%&'()*+,-./:;<=>?@[\\]^_`|~¡¢£¤¥¦§¨©ª«¬\u00AD®¯°±²³´µ¶·¸¹º»¼½¾¿?".ToCharArray());
		private bool IsSymbols(char character)
		{
			return symbolsList.Contains(character);
		}

		//http://r12a.github.io/scripts/hebrew/unicode2.html
		//http://stackoverflow.com/questions/2918410/hebrew-letters-unicode
		private bool IsParameter(char[] characters, int index)
		{
			// 0x7B = { and 0x7D = }
			return characters[index] == '{' && index + 2 < characters.Length && characters[index + 2] == '}';
		}
		
		private string ReverseString (string toReverse)
		{
		    char[] rev = toReverse.ToCharArray(); 
		    Array.Reverse( rev );
		    return new string( rev );
		}
		
		
		/// <summary>
		/// Keeps Hebrew characters in stored order and reverses each run of other characters, so a
		/// right-to-left display shows them the right way round. Example: "אב 123" becomes "אב
		/// 321"; the space is copied as is and "123" is reversed. Three-character {n} placeholders
		/// are copied unchanged. The ref argument is never modified.
		/// </summary>
		private string ReverseLTRContents(ref string rtlString)
		{	
			if(string.IsNullOrEmpty(rtlString))
			{
				// Empty or null cells are stored as null.
				return null;	
			}
			
			string newContent = string.Empty;
			string buffer = string.Empty;

			char[] characters = rtlString.ToCharArray();
			for(int i = 0; i < characters.Length; i++)
			{
				//parameter detection index i, i +2
				if(IsParameter(characters, i))
				{
					newContent += characters[i++];
					newContent += characters[i++];
					newContent += characters[i];
				}
				//if the character is a symbols
				else
				{
					bool isLeftToRight = GetIsCharacterLeftToRight(characters[i]) && !IsSymbols(characters[i]);
					if(isLeftToRight)
					{
						while(true)
						{
							// The run grows while the next character is not Hebrew and does not
							// start a placeholder. i ends on the last character of the run, so the
							// for loop moves past it.
							buffer += characters[i];
							
							//go back to protect the index
							if(i + 1 <= characters.Length - 1)
							{
								//exit if its a parameter at i + 1
								if(IsParameter(characters, i + 1))
								{
									break;
								}
								//exit if the next index is right to left
								else if(!GetIsCharacterLeftToRight(characters[i + 1]))
								{
									break;
								}
								//continue buffering
								else
									i++;
							}
							//it's the end of the string
							else
							{
								break;		
							}
						}
						
						//Reverse inject LTR string if the buffered LTR chars are more than 1
						if(buffer.Length > 1)
						{
							buffer = ReverseString(buffer);
						}
						
						//Inject into new string buffer
						newContent += buffer;
						
						//clear buffer
						buffer = string.Empty;
					}
					//right to left characters are just injected as usual
					else
						newContent += characters[i];
				}
					
			}
			return newContent;
		}
		
		private readonly string QUOTE = "\"";
		private readonly string DOUBLE_QUOTE = "\"\"";
		private readonly string TRIPLE_QUOTE = "\"\"\"";

		/// <summary>
		/// Splits one line on commas, then rejoins quoted fields that contained commas and strips
		/// their outer quotes. Example: a,"b,c",d gives a | b,c | d.
		/// </summary>
		public string[] ParseCsvRow(string row)
		{
			string[] original = row.Split(new char[] {','});
    		List<string> result = new List<string>();
    
   			bool quoteOpen = false;
    		string currentItem = string.Empty;

    		foreach(string item in original)
   			{
		        if(quoteOpen)
		        {
		            if(item.EndsWith(QUOTE))
		            {
		                currentItem += "," + item.Substring(0, item.Length - 1);
		                result.Add(currentItem);
		                currentItem = string.Empty;
		                quoteOpen = false; 
		            } 
		            else
		            {
		                currentItem += "," + item;  // all but last item will re-add comma
		            }
		        } 
		        else if(item.StartsWith(QUOTE) && item.EndsWith(QUOTE))
		        {
		            // An item ending in an escaped quote pair is still open; a lone "" counts as
		            // an empty quoted field.
		            if(item.EndsWith(DOUBLE_QUOTE) 
		               && !item.EndsWith(TRIPLE_QUOTE) 
		               && item != DOUBLE_QUOTE)
		            {
		                quoteOpen = true;
		                currentItem = item.Substring(1);
		            } 
		            else 
		            {   // single item
		                result.Add(item.Substring(1, item.Length - 2));   // strip off first and last quotes
		            }
		        }
		        else if(item.StartsWith(QUOTE) && !item.EndsWith(QUOTE))
		        {
		            quoteOpen = true;
		            currentItem += item.Substring(1);
		        }
		        else
		        {
		            result.Add(item);
		        }
		   }

		    return result.ToArray();
		}


	}
}
