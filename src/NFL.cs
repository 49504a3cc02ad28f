/*
 * Maps numbered root types to a base file path and a base URL, builds full paths and URLs from
 * sub-paths, and loads file bytes into Result objects. Open creates a single static instance from
 * a subclass type, and every static member needs Open to have run first. Subclasses call Mount in
 * OnMount to size the root table, then call SetRootPath for each root. Load and LoadList add one
 * Data entry per file and pass the Result to OnLoad, which calls Complete once per entry; the last
 * Complete sets IsDone and fires the callback.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Bramero.Foundation.FileSystem;
using Bramero.Foundation.Patch;
using UnityEngine.Networking;
using System.Linq;
using UnityEngine;

/** 
 * NFL : Native File Loader
 * 
 */
public abstract class NFL
{
	protected static NFL Instance;
	public static bool IsOpen { get { return Instance != null; } }

	public static void Open(Type nativeFileLoaderType)
	{
		if (Instance != null)
			Close();

		// The type needs a public parameterless constructor and must derive from NFL; otherwise
		// the cast yields null and OnMount throws.
		Instance = Activator.CreateInstance(nativeFileLoaderType) as NFL;
		Instance.OnMount();
	}

	public static void Close()
	{
		if (Instance != null)
		{
			Instance.OnUnmount();
			Instance.RootPathList = null;
			Instance = null;
		}
	}

	/**	Mount/Unmount
	 */
	protected abstract void OnMount();
	protected abstract void OnUnmount();

	protected List<RootPathData> RootPathList;

	protected class RootPathData
	{
		public string RootPath;
		public StringBuilder SBPath;

		public string RootUrl;
		public StringBuilder SBUrl;
	}

	protected void Mount(int rootTypeCount)
	{
		// The list is filled with nulls so SetRootPath can assign any index below rootTypeCount.
		// Roots that are never set stay null, and MakePath then returns an empty string.
		RootPathList = new List<RootPathData>(rootTypeCount);

		for (int i = 0; i < rootTypeCount; i++)
			RootPathList.Add(null);
	}

	protected void SetRootPath(int rootType, string rootPath, string rootUrl)
	{
		RootPathData rootPathData = new RootPathData();

		rootPathData.RootPath = rootPath;
		// Each root keeps its own builder, seeded with the root and reused by MakePath. Its
		// capacity is twice the root length, leaving room for a sub-path.
		rootPathData.SBPath = new StringBuilder(rootPath, rootPath.Length * 2);

		rootPathData.RootUrl = rootUrl;
		rootPathData.SBUrl = new StringBuilder(rootUrl, rootUrl.Length * 2);

		RootPathList[rootType] = rootPathData;
	}
	public static string GetRootPath(int rootType)
	{
		return Instance.RootPathList[rootType].RootPath;
	}

	public static string GetRootUrl(int rootType)
	{
		return Instance.RootPathList[rootType].RootUrl;
	}

	public static string MakePath(int rootType, string subPath)
	{
		var rootData = Instance.RootPathList[rootType];
		if (rootData != null)
		{
			// Truncating to the root length discards the previous sub-path, so one builder serves
			// every call, and ToString returns a new string. Example: root "/data/" with sub-path
			// "a.bin" gives "/data/a.bin".
			rootData.SBPath.Length = rootData.RootPath.Length;
			rootData.SBPath.Append(subPath);
			return rootData.SBPath.ToString();
		}

		return "";
	}

	public static string MakeUrl(int rootType, string subPath)
	{
		var rootData = Instance.RootPathList[rootType];
		if (rootData != null)
		{
			rootData.SBUrl.Length = rootData.RootUrl.Length;
			rootData.SBUrl.Append(subPath);
			return rootData.SBUrl.ToString();
		}

		return "";
	}

	public static string ExtractSubPath(int rootType, string path)
	{
		var rootData = Instance.RootPathList[rootType];
		if (rootData == null)
			throw new Exception("INVALID PATH TYPE");

		// Removes as many characters as the root has, without checking that path actually starts
		// with the root.
		return path.Substring(rootData.RootPath.Length);
	}

	public static bool ExtractSubPathSafe(int rootType, string path, out string subPath)
	{
		subPath = "";

		var rootData = Instance.RootPathList[rootType];
		if (rootData == null)
			return false;

		// An IndexOf result of zero means the root is a prefix of path; an empty root matches any
		// path.
		var idxOfRoot = path.IndexOf(rootData.RootPath);
		if (idxOfRoot != 0)
			return false;

		subPath = path.Substring(rootData.RootPath.Length);
		return true;
	}

	public static int FindRootPathType(string path)
	{
		for (int i = 0, iEnd = Instance.RootPathList.Count; i < iEnd; i++)
		{
			// The lowest matching index wins. An empty root matches every path, and two roots with
			// the same path always resolve to the lower index.
			if (Instance.RootPathList[i] != null && path.IndexOf(Instance.RootPathList[i].RootPath) == 0)
				return i;
		}

		return -1;
	}

	public static int FindRootUrlType(string url)
	{
		for (int i = 0, iEnd = Instance.RootPathList.Count; i < iEnd; i++)
		{
			if (Instance.RootPathList[i] != null && url.IndexOf(Instance.RootPathList[i].RootUrl) == 0)
				return i;
		}
		return -1;
	}

	/**	LoadFor Apps...
	 */ 
	public class Result
	{
		public class Data
		{
			public int Idx;

			public int RootType;
			public int ResourceType;
			public string SubPath;

			protected string Path_;
			public string CustomPath { get; set; }
			public string Path
			{
				get
				{
					// A non-empty CustomPath overrides the root. Otherwise the path is built once
					// and cached in Path_ until RebuildPath clears it. An empty result from
					// MakePath is not cached, so it is rebuilt on each read.
					if (!string.IsNullOrEmpty(CustomPath))
						return CustomPath;

					if (string.IsNullOrEmpty(Path_))
						Path_ = MakePath(RootType, SubPath);

					return Path_;
				}
			}

			protected string Url_;
			public string CustomUrl { get; set; }
			public string Url
			{
				get
				{
					if (!string.IsNullOrEmpty(CustomUrl))
						return CustomUrl;

					if (string.IsNullOrEmpty(Url_))
						Url_ = MakeUrl(RootType, SubPath);

					return Url_;
				}
			}

			public byte[] Raw;
			/// <summary>
			/// Loaders store null in Raw when a read fails, so any array counts as success, even an
			/// empty one.
			/// </summary>
			public bool IsSucceed { get { return Raw != null; } }

			public byte[] Bytes
			{
				get
				{
					if (!IsSucceed)
						return null;

					return Raw;
				}
			}

			public string Utf8WithoutBom
			{
				get
				{
					if (!IsSucceed)
						return null;

					// The first three bytes are always skipped as a UTF-8 byte order mark, whether
					// or not one is present. Data shorter than three bytes makes GetString throw.
					const int BOM_SIZE = 3;
					return Encoding.UTF8.GetString(Bytes, BOM_SIZE, Bytes.Length - BOM_SIZE);
				}
			}

			public Data(int idx, int rootType, int resourceType, string subPath)
			{
				Idx = idx;
				RootType = rootType;
				ResourceType = resourceType;
				SubPath = subPath;
			}

			public void RebuildPath()
			{
				// Call this after RootType changes, so the next Path or Url read is built from the
				// new root.
				Path_ = null;
				Url_ = null;
			}
		}

		public bool IsDone;
		public bool IsCanceled;
		public Data this[int idx] { get { return Datas[idx]; } }
		public int Count { get { return Datas.Count; } }

		protected List<Data> Datas = new List<Data>(4);

		protected ResultCallback Callback;
		protected int RemainCount;

		public void SetCallback(ResultCallback callback)
		{
			Callback = callback;
		}

		public void Add(int rootType, int resourceType, string subPath)
		{
			Datas.Add(new Data(Datas.Count, rootType, resourceType, subPath));
			++RemainCount;
		}

		public void Complete(int idx, byte[] raw)
		{
			Datas[idx].Raw = raw;

			RemainCount--;
			// The callback runs inside the Complete call that finishes the last entry, so with a
			// synchronous loader it runs before Load returns. A Result with no entries never gets
			// here, so IsDone stays false and the callback never fires.
			if (RemainCount <= 0)
			{
				IsDone = true;

				if (Callback != null)
					Callback(this);
			}
		}

		public void Cancel()
		{
			// This only sets a flag. Loaders that check it stop without calling Complete, so a
			// canceled Result never becomes done.
			IsCanceled = true;
		}
	}

	public struct List
	{
		public int RootType;
		public int ResourceType;
		public string SubPath;

		public List(int rootType, int resourceType, string subPath)
		{
			this.RootType = rootType;
			this.ResourceType = resourceType;
			this.SubPath = subPath;
		}

		public List(int rootType, int resourceType, string middleText, string subPath)
		{
			this.RootType = rootType;
			this.ResourceType = resourceType;
			this.SubPath = middleText + subPath;
		}
	}

	public delegate void ResultCallback(Result ret);
	protected virtual Result OnAllocResult()
	{
		return new Result();
	}

	public static Result Load(int rootType, int resourceType, string subPath, ResultCallback callback)
	{
		var result = Instance.OnAllocResult();
		result.SetCallback(callback);
		result.Add(rootType, resourceType, subPath);
		Instance.OnLoad(result);
		return result;
	}

	/**	LoadList...
	 */
	public static Result LoadList(List[] list, ResultCallback callback)
	{
		var result = Instance.OnAllocResult();
		result.SetCallback(callback);

		for (int i = 0, iEnd = list.Length; i < iEnd; i++)
			result.Add(list[i].RootType, list[i].ResourceType, list[i].SubPath);

		Instance.OnLoad(result);

		return result;
	}

	protected virtual void OnLoad(Result ret)
	{
		for (int i = 0, iEnd = ret.Count; i < iEnd; i++)
		{
			byte[] bytes = null;

			try
			{
				// Any read failure leaves bytes null, and Complete records that entry as failed.
				bytes = System.IO.File.ReadAllBytes(ret[i].Path);
			}
			catch (Exception)
			{

			}

			ret.Complete(i, bytes);
		}
	}
}
