#define LOG_LEVEL_DEBUG

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;
using Drarevio.Library.Initializer;
using Drarevio.Library.Data;

#if LOG_LEVEL_DEBUG
using Drarevio.Debug;
#endif


public class GameDataLoader : MonoBehaviour, IInitializerTaskComplete
{
	bool _isBusy				= false;
	float _timeStarted			= 0.0f;
	
	List<GameDataTypeInfo> _pending;
	WWW _download;
	GameDataTypeInfo _current;

	public string ConfigurationFileName	= "configuration.json";
	public string DataFilesSubFolder	= "Database";
		
	Action<IInitializerTaskComplete, bool> IInitializerTaskComplete.OnCompleteCallback
	{
		get;
		set;
	}
	
	public IInitializerTaskComplete Initializer 
	{
		get { return this; }
	}
	
	public static bool IsCompleted
	{
		get;
		private set;
	}

	public static IEnumerator WaitUntilCompleted()
	{
		while (true)
		{
			if (IsCompleted)
			{
				break;
			}

			yield return new WaitForEndOfFrame();
		}
	}

	public string DataFileFolderUrl
	{
		get;
		private set;
	}

	public GameDataConfiguration Configuration
	{
		get;
		private set;
	}
	
	public IEnumerator LoadAll(string url)
	{
		yield return StartCoroutine (LoadAll (url, null));
	}
	
	public IEnumerator LoadAll(string url, Action Callback)
	{
		if (_isBusy)
		{
			yield break;
		}
		
		_timeStarted = Time.realtimeSinceStartup;
		DataFileFolderUrl = url;
		
		yield return StartCoroutine(PerformDownload(Path.Combine(DataFileFolderUrl, ConfigurationFileName).Replace('\\', '/'), HandleConfigurationDownloaded));
		yield return StartCoroutine(CheckIfAnyPending());
		
		if (Callback != null)
		{
			Callback();
		}

		IsCompleted = true;

		_isBusy	= false;
		float timeElapsed = Time.realtimeSinceStartup - _timeStarted;
	}
	
	IEnumerator DownloadFile(WWW wwwInstance)
	{
		while (true)
		{
			if (wwwInstance.isDone) 
			{
				break;
			}
			yield return null;
		}
	}

	IEnumerator PerformDownload(string path, Action<string> callback)
	{
		_download = new WWW(path);
		yield return StartCoroutine(DownloadFile(_download));

		if (!string.IsNullOrEmpty(_download.error))
		{
			DrarevioDebug.LogError(_download.error);
		}
		else
		{
			try
			{
				callback(_download.text);
			}
			catch (Exception e)
			{
				DrarevioDebug.LogError(e.Message);
			}
		}
		EndRequest();
	}

	void EndRequest()
	{
		if (_download != null)
		{
			_download.Dispose();
			_download = null;
		}
		_isBusy = false;
	}

	void HandleConfigurationDownloaded(string configurationJSON)
	{
		if (configurationJSON == null)
		{
			DrarevioDebug.LogError ("Failed to download configuration");
			return;
		}

		GameDataConfiguration configuration = null;
		
		try
		{
			Configuration = JsonMapper.ToObject<GameDataConfiguration>(configurationJSON);
			HandleConfiguration (configuration);
		}
		catch (Exception e)
		{
			DrarevioDebug.LogError(e.Message);
		}
	}

	void HandleConfiguration(GameDataConfiguration configuration)
	{
		_pending = Configuration.Types;
		
		if (_pending == null)
		{
			return;
		}
	}

	IEnumerator CheckIfAnyPending()
	{
		int dataIndex = 0;
		
		while (true)
		{
			if (_pending == null || _pending.Count == 0)
			{
				break;
			} 

			_current   = _pending[dataIndex];
			_pending.RemoveAt(dataIndex);

			yield return StartCoroutine (
				PerformDownload (
					Path.Combine(DataFileFolderUrl, Path.Combine(DataFilesSubFolder, _current.Filename)).Replace('\\', '/'),
					HandleDataFileReceived)
			);
		}
	}
	
	void HandleDataFileReceived(string listJSON)
	{
		if (listJSON == null)
		{
			return;
		}
	
		Type jsonMapperType				= typeof(JsonMapper);
		MethodInfo[ ] jsonMapperMethods		= jsonMapperType.GetMethods();
		MethodInfo toObjectMethod			= jsonMapperMethods[7];		// 7th method is ToObject<T>(string json) so choose that.
	
		bool hasNamespaceDefined = !string.IsNullOrEmpty(Configuration.Namespace);
		string typeName = string.Format("GameData.{0}{1}{2}",
			Configuration.Namespace, 
			hasNamespaceDefined ? "." : string.Empty, 
			_current.TypeName);
		Type objectType						= Assembly.GetExecutingAssembly().GetType(typeName);		// to get GameData.Monsters for example
		Type listType						= typeof(List<>);				// List<T>
		Type constructedObjectType			= listType.MakeGenericType(new Type[] { objectType });		// List<Item>
		MethodInfo toObjectMethodSpecific	= toObjectMethod.MakeGenericMethod(new Type[] { constructedObjectType });		// now calling ToObject<List<Item>>(string);
	
		object list = toObjectMethodSpecific.Invoke(null, new string[] { listJSON });		//list is of type List<Item>
	
		IList parsedList = list as IList;						//cast it to IList so we can add each item
		if (parsedList == null)
		{
			throw new Exception("JSON should be representing an array.");
		}

		MethodInfo genericStoreMethod = typeof (GameDataManagerHelper).GetMethod ("Store");
		MethodInfo specificStoreMethod = genericStoreMethod.MakeGenericMethod (new Type[] { objectType });		// formulate Store<Item>(object asObject);
		foreach (object parsed in parsedList)
		{
			specificStoreMethod.Invoke (null, new object[] { parsed });
		}
	}

	
	public IEnumerator ProcessData(GameDataLoaderAssistant assistant, IAOTCompilerHint aotHint = null)
	{
		yield return StartCoroutine(GameDataLoaderAssistant.DataPatcher.PatchIfExists());

		HandleConfigurationDownloaded(assistant.ConfigurationJsonData.text);
		yield return StartCoroutine(CheckIfAnyPending(assistant.JsonDataList));

		if ((Initializer != null)
			&& (Initializer.OnCompleteCallback != null))
		{
			Initializer.OnCompleteCallback(Initializer, true);
		}

		IsCompleted = true;
	}

	IEnumerator CheckIfAnyPending(List<TextAsset> jsonAssetList)
	{
		int dataIndex = 0;
		while (true)
		{
			if (_pending == null || _pending.Count == 0)
			{
				break;
			}

			dataIndex = _pending.Count - 1;
			_current = _pending[dataIndex];

			TextAsset asset = jsonAssetList.Find(each => each.name.Equals(Path.GetFileNameWithoutExtension(_current.Filename)));
			if (asset != null)
			{

				HandleDataFileReceived(asset.text);
			}
			else
			{
				DrarevioDebug.LogError(dataIndex, _current.Filename, jsonAssetList.Exists(each => each.name.Equals(Path.GetFileNameWithoutExtension(_current.Filename))));			
			}

			_pending.RemoveAt(dataIndex);
		}
		yield break;
	}
}
