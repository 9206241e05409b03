/*
 * Keeps the bundled JSON data assets for GameDataLoader and can swap them for newer copies from a
 * remote asset bundle. The constructor stores the instance in the static DataPatcher.
 * PatchIfExists runs ExistsPatch and then ApplyPatch in that order, and the two share
 * patchJsonDataList and hasPatch. ExistsPatch fills that list from the bundle, and ApplyPatch uses
 * it to replace same-named entries in JsonDataList, the configuration asset and the portal mapping
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Drarevio.Debug;
using Drarevio.Library.Extensions;

namespace Drarevio.Library.Data
{
	[RequireComponent(typeof(GameDataLoader))]
	public class GameDataLoaderAssistant : MonoBehaviour, IGameDataPatcher
	{
		public static IGameDataPatcher DataPatcher;
		public List<TextAsset> JsonDataList;
		public TextAsset ConfigurationJsonData;

		private List<TextAsset> patchJsonDataList;
		private bool hasPatch;

		public GameDataLoaderAssistant()
		{
			// The static is set in the constructor, so the instance constructed last is the one
			// DataPatcher points to.
			DataPatcher = this;
		}
		
		List<TextAsset> IGameDataPatcher.PatchJsonDataList
		{
			get { return patchJsonDataList; }
		}

		bool IGameDataPatcher.HasPatch
		{
			get { return hasPatch; }
		}

		IEnumerator IGameDataPatcher.ExistsPatch()
		{
			// Reset first so that a failed download leaves ApplyPatch with nothing to apply.
			hasPatch = false;
			
			while(WWWProvider.IsReady == false)
			{
				yield return new WaitForFixedUpdate();
			}
			
			using(WWW www = WWWProvider.GetWWW(GameDataPatchFullPath))
			{
				yield return www;
				
				// Any download error ends the coroutine with hasPatch false and the patch list
				// untouched.
				if(string.IsNullOrEmpty(www.error) == false) yield break;
					
				AssetBundle bundle = www.assetBundle;
				
				if(patchJsonDataList == null) patchJsonDataList = new List<TextAsset>();
				// The list is reused across calls and cleared so assets from an earlier patch do
				// not linger.
				patchJsonDataList.Clear();
				
				foreach(UnityEngine.Object each in bundle.LoadAll())
				{
					// The cast requires every asset in the bundle to be a TextAsset; any other
					// type throws InvalidCastException.
					patchJsonDataList.Add((TextAsset)each);
				}
				
				hasPatch = true;
				// Unload(false) frees the bundle but keeps the loaded TextAssets usable.
				bundle.Unload(false);
			}

			yield return null;
		}

		IEnumerator IGameDataPatcher.ApplyPatch()
		{
			// hasPatch is checked first, so the Count check is skipped when no patch was loaded.
			if(hasPatch && patchJsonDataList.Count > 0)
			{
				foreach(TextAsset each in patchJsonDataList)
				{
					// Only names already in JsonDataList are replaced, and the replacement moves
					// to the end: [A, B, C] patched with B becomes [A, C, B'].
					int index = JsonDataList.FindIndex(bundledJson => bundledJson.name.Equals(each.name));
					if(index >= 0)
					{
						JsonDataList.RemoveAt(index);
						JsonDataList.Add(each);
					}
				}

				TextAsset configurationJson = patchJsonDataList.Find(json => json.name.Equals(ConfigurationJsonData.name));
				if(configurationJson != null)
					ConfigurationJsonData = configurationJson;
					
				TextAsset ISOCountryToPortalTable = patchJsonDataList.Find(delegate(TextAsset Data) { return (Data.name.Equals(@"ISOCountyToPortalCountry")); });
				if(ISOCountryToPortalTable != null)
					PortalCodeProvider.ISOCountryToPortalCountryMappingTable = ISOCountryToPortalTable.text.Trim();
			}
			
			yield return null;
		}

		IEnumerator IGameDataPatcher.PatchIfExists()
		{
			yield return StartCoroutine(DataPatcher.ExistsPatch());
			yield return StartCoroutine(DataPatcher.ApplyPatch());
		}

		/// <summary>
		/// Builds the download URL by putting the bundle file name into the RemoteAssetbundleURL
		/// format string.
		/// </summary>
		public static string GameDataPatchFullPath { get { return string.Format(PathProvider.RemoteAssetbundleURL, @"GameDataPatchAndroid.assetbundle"); } }
	}
}
