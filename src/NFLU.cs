/*
 * A concrete loader that registers five roots: streaming assets, the documents cache, a virtual
 * pack, a custom root for full paths, and a cache-or-streaming-assets root. It routes each entry
 * by its root type. Streaming-assets entries load through UnityWebRequest coroutines run by
 * CoroutineTaskManager, one request at a time. Pack entries load through VirtualFileSystem, and
 * every other root reads with File.ReadAllBytes. CacheOrSA entries are resolved at load time: to
 * the cache when the file exists there, otherwise to streaming assets.
 */
using System.Collections;
using System;
using System.IO;
using Bramero.Foundation.FileSystem;
using Bramero.Foundation.Patch;
using UnityEngine;
using UnityEngine.Networking;

public class NFLU : NFL
{
	public enum PATH_T
	{
		StreamingAssets = 0,
		Cache,
		FPack,
		Custom,
		CacheOrSA,
		MaxNum,
	};

	public enum RES_T
	{
		Bytes = 0,
		MaxNum
	};

	public static PATH_T CheckCacheOrSA(string subPath)
	{
		string cachePath = MakePath((int)PATH_T.Cache, subPath);

		if (!File.Exists(cachePath))
			return PATH_T.StreamingAssets;

		return PATH_T.Cache;
	}

	public static bool IsRebuildPath(PATH_T pathType, string subPath, out PATH_T outPathType)
	{
		outPathType = pathType;

		// This returns true only when CacheOrSA falls back to streaming assets. When the cached
		// file exists, the entry keeps CacheOrSA, whose root equals the cache root, and loads from
		// disk.
		if (PATH_T.CacheOrSA == pathType)
		{
			outPathType = CheckCacheOrSA(subPath);
			if (PATH_T.StreamingAssets == outPathType)
				return true;
		}

		return false;
	}

	// Mount various types of file system
	protected override void OnMount()
	{
		Mount((int)PATH_T.MaxNum);

		// StreamingAssets
		{
			string saPath = Application.streamingAssetsPath + "/";

			SetRootPath((int)PATH_T.StreamingAssets
				, saPath
				, MakeFileUrl.Rebuild(saPath));
		}

		// /Documents
		{
			string cachePath = PathHelper.DocumentRootPath + "/";

			SetRootPath((int)PATH_T.Cache
				, cachePath
				, MakeFileUrl.Rebuild(cachePath));
		}

		// FPK ( Virtual File System )
		{
			// An empty path root makes MakePath return the sub-path unchanged; only the URL root
			// carries the pack scheme.
			SetRootPath((int)PATH_T.FPack
				, ""
				, "fpk://");
		}


		// Custom0
		{
			// Custom also has an empty path root, so sub-paths given for it are full file paths.
			SetRootPath((int)PATH_T.Custom
				, ""
				, MakeFileUrl.Rebuild("/"));
		}

		//Cache or Streaming Assets
		{
			string cachePath = PathHelper.DocumentRootPath + "/";

			SetRootPath((int)PATH_T.CacheOrSA
				, cachePath
				, MakeFileUrl.Rebuild(cachePath));
		}

	}

	protected override void OnUnmount()
	{

	}


	protected override void OnLoad(Result ret)
	{
		for (int i = 0, iEnd = ret.Count; i < iEnd; i++)
		{
			var pathtype = (PATH_T)ret[i].RootType;

			if (PATH_T.CacheOrSA == pathtype)
			{
				PATH_T newPathType = pathtype;
				if (IsRebuildPath(pathtype, ret[i].SubPath, out newPathType))
				{
					pathtype = newPathType;
					// The entry's root and its cached Path and Url are reset, so the web request
					// below reads the streaming-assets URL.
					ret[i].RootType = (int)newPathType;
					ret[i].RebuildPath();
				}
			}

			OnLoadFromType(pathtype, ret, i);
		}
	}

	protected void OnLoadFromType(PATH_T type, Result ret, int idx)
	{
		switch (type)
		{
			case PATH_T.StreamingAssets:
				OnLoadFromWWWIO(ret, idx);
				break;

			case PATH_T.FPack:
				OnLoadFromFPack(ret, idx);
				break;

			default:
				OnLoadFromStandardIO(ret, idx);
				break;
		}
	}
	/// <summary>
	/// One counter is shared by every pending request. The wait loop below lets only one web
	/// request run at a time, and the others poll once per frame.
	/// </summary>
	static int concurrentLoadCount = 0;
	// StreamingAssets
	protected void OnLoadFromWWWIO(Result ret, int idx)
	{
		CoroutineTaskManager.AddTask(OnLoadWWWAysncTask(ret, idx));
	}

	IEnumerator OnLoadWWWAysncTask(Result ret, int idx, bool retry = false)
	{
		// A Result canceled before or during the request ends the coroutine here without calling
		// Complete.
		if (ret.IsCanceled)
			yield break;

		byte[] raw = null;

		UnityWebRequest www = null;

		// wait if too many files are loaded concurrently
		while (concurrentLoadCount > 0)
			yield return null;

		concurrentLoadCount++;

		try
		{
			www = UnityWebRequest.Get(ret[idx].Url);
			www.SendWebRequest();
		}
		catch (Exception)
		{
			www = null;
		}

		if (www != null)
		{
			while (!www.isDone)
			{
				yield return null;

				// If the loader is closed during the request, the request is disposed and the
				// entry is never completed.
				if (null == Instance)
				{
					concurrentLoadCount--;
					www.Dispose();
					yield break;
				}
			}

			if (ret.IsCanceled)
			{
				concurrentLoadCount--;
				www.Dispose();
				yield break;
			}

			if (!www.IsExtError())
			{
				try
				{
					raw = www.downloadHandler.data;
				}
				catch (Exception)
				{

				}
			}
		}

		concurrentLoadCount--;
		if (www != null)
			www.Dispose();

		// A failed or erroring request completes the entry with null data.
		ret.Complete(idx, raw);
	}

	// Documents/Custom
	protected void OnLoadFromStandardIO(Result ret, int idx)
	{
		byte[] bytes = null;

		string path = ret[idx].Path;

		try
		{
			bytes = File.ReadAllBytes(path);
		}
		catch (Exception)
		{

		}
		ret.Complete(idx, bytes);
	}

	protected void OnLoadBytesTo(Result ret, int idx, byte[] bytes)
	{
		byte[] raw = null;

		if (bytes != null)
		{
			raw = bytes;
		}

		ret.Complete(idx, raw);
	}

	// FPack...
	protected void OnLoadFromFPack(Result ret, int idx)
	{
		var path = ret[idx].Url;
		byte[] bytes = null;

		try
		{
			bytes = VirtualFileSystem.LoadFileBytesFromUri(path);
		}
		catch (Exception)
		{

		}
		OnLoadBytesTo(ret, idx, bytes);
	}

	private static string RemakeSubPath(int rootType, string subPath)
	{
		if ((int)PATH_T.StreamingAssets == rootType)
			return subPath;

		string remake = subPath;

		var rootPath = NFL.GetRootPath(rootType);
		// If the caller passed a full path, the root is removed from it; StreamingAssets sub-paths
		// are returned as given.
		if (subPath.StartsWith(rootPath))
			remake = remake.Substring(rootPath.Length);

		return remake;
	}

	public static bool IsExist(int rootType, int resourceType, string subPath)
	{
		// This Result only builds the path through Data.Path; nothing is loaded.
		var result = new Result();
		result.Add(rootType, resourceType, RemakeSubPath(rootType, subPath));
		return File.Exists(result[0].Path);
	}

	public static Coroutine LoadYield(int rootType, int resourceType, string subPath, ResultCallback callback)
	{
		// This needs an open NFLU instance. When no CoroutineTaskManager exists, AddTask returns
		// null and the iterator never runs, so nothing is loaded.
		return CoroutineTaskManager.AddTask((Instance as NFLU)._LoadYield(rootType, resourceType, subPath, callback));
	}

	protected IEnumerator _LoadYield(int rootType, int resourceType, string subPath, ResultCallback callback)
	{
		var result = OnAllocResult();

		result.SetCallback(callback);
		result.Add(rootType, resourceType, subPath);
		OnLoad(result);

		var wfs = new WaitForSeconds(0.05f);
		// Polls every 0.05 seconds until the last entry completes, so the returned Coroutine can
		// be yielded on. It stops early if the loader closes, and it waits indefinitely if an
		// entry is canceled.
		while (!result.IsDone)
		{
			yield return wfs;
			if (Instance == null)
				yield break;
		}
	}

	public static Coroutine LoadListYield(List[] list, ResultCallback callback)
	{
		return CoroutineTaskManager.AddTask((Instance as NFLU)._LoadListYield(list, callback));
	}

	protected IEnumerator _LoadListYield(List[] list, ResultCallback callback)
	{
		var result = OnAllocResult();

		result.SetCallback(callback);

		for (int i = 0, iEnd = list.Length; i < iEnd; i++)
			result.Add(list[i].RootType, list[i].ResourceType, list[i].SubPath);

		OnLoad(result);

		var wfs = new WaitForSeconds(0.05f);
		while (!result.IsDone)
		{
			yield return wfs;
			if (Instance == null)
				yield break;
		}
	}
}
