using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Random = UnityEngine.Random;

public static class GgUtil
{
    static StringBuilder m_strBuilder = new StringBuilder(1024);

    public static StringBuilder TsString
    {
        get
        {
            m_strBuilder.Remove(0, m_strBuilder.Length);

            return m_strBuilder;
        }
    }

    public static string Format(string strMessage, params object[] args)
    {
        StringBuilder TsString = GgUtil.TsString;

        TsString.AppendFormat(strMessage, args);

        return TsString.ToString();
    }

    public static void LogError(string strMessage, params object[] args)
    {
        GgUtil.Verify(false, GgUtil.Format(strMessage, args));
    }

    public static void LogWarning(string strMessage, params object[] args)
    {
    }

    public static void Log(string strMessage, params object[] args)
    {
    }

    public static ArgumentException GetExceptionMsg(string strMessage, params object[] args)
    {
        return new ArgumentException(GgUtil.Format(strMessage, args));
    }

    public static T ErrorReturn<T>(T tReturnValue, string strMessage, params object[] args)
    {
        GgUtil.LogError(strMessage, args);

        return tReturnValue;
    }

    public static void Quit()
    {
        Application.Quit();
    }

    public static T FormatStringToEnum<T>(string _strTypeName, params object[] args)
    {
        return GgUtil.StringToEnum<T>(GgUtil.Format(_strTypeName, args));
    }

    public static T StringToEnum<T>(string _strTypeName)
    {
        _strTypeName = _strTypeName.Replace(" ", "");

        if (string.IsNullOrEmpty(_strTypeName) || !System.Enum.IsDefined(typeof(T), _strTypeName))
        {
            GgUtil.LogWarning(String.Concat(new object[] { "[Not Defined ", typeof(T), " ] ", _strTypeName }));
            return default(T);
        }

        return (T)System.Enum.Parse(typeof(T), _strTypeName);
    }

    public static T StringToEnum<T>(string strEnum, string strErrorLog)
    {
        strEnum = strEnum.Replace(" ", "");

        if (string.IsNullOrEmpty(strEnum) || !System.Enum.IsDefined(typeof(T), strEnum))
        {
            GgUtil.LogError("{0}(Enum:{1})", strErrorLog, strEnum);
        }

        return (T)System.Enum.Parse(typeof(T), strEnum);
    }

    public static string ObjectToString(object _cObject)
    {
        if (null == _cObject)
            return null;

        BinaryFormatter cFormat = new BinaryFormatter();
        MemoryStream cMemoryStream = new MemoryStream();

        cFormat.Serialize(cMemoryStream, _cObject);

        return Convert.ToBase64String(cMemoryStream.GetBuffer());
    }

    public static object StringToObject(string _strValue)
    {
        if (string.IsNullOrEmpty(_strValue))
            return null;

        BinaryFormatter cFormat = new BinaryFormatter();
        MemoryStream cMemoryStream = new MemoryStream(Convert.FromBase64String(_strValue));

        return cFormat.Deserialize(cMemoryStream);
    }

    public static void ForeachToEnum<T>(Action<T> pLambda)
    {
        foreach (T e in System.Enum.GetValues(typeof(T)))
            pLambda.Invoke(e);
    }

    public static void ForeachToList<T>(List<T> list, Action<T> pLambda)
    {
        if (null == list)
            return;

        foreach (var element in list)
        {
            pLambda.Invoke(element);
        }
    }

    public static void ForeachToListOfBreak<T>(List<T> list, bool bBreakCondition, Func<T, bool> pLambda)
    {
        if (null == list)
            return;

        foreach (var element in list)
        {
            if (bBreakCondition == pLambda.Invoke(element))
                return;
        }
    }

    public static void ForeachToDic<TKey, TValue>(Dictionary<TKey, TValue> dic, Action<TKey, TValue> pLambda)
    {
        if (null == dic)
            return;

        foreach (var kv in dic)
        {
            pLambda.Invoke(kv.Key, kv.Value);
        }
    }

    public static bool SafePlayiTweenEvent(GameObject _goObject, string _strEventName, float fDelay = 0f)
    {
        if (null == _goObject || !_goObject.activeInHierarchy || string.IsNullOrEmpty(_strEventName))
            return false;

        iTweenEvent pEvent = iTweenEvent.GetEvent(_goObject, _strEventName);

        if (null == pEvent || !pEvent.enabled)
        {
            return false;
        }

        if (pEvent.Values.ContainsKey("delay"))
            pEvent.Values["delay"] = fDelay > 0f ? fDelay : pEvent.Values["delay"];

        pEvent.Stop();
        pEvent.Play();

        return true;
    }

    public static bool SafeStopiTweenEvent(GameObject _goObject, string _strEventName)
    {
        if (null == _goObject || !_goObject.activeInHierarchy || string.IsNullOrEmpty(_strEventName))
            return false;

        iTweenEvent pEvent = iTweenEvent.GetEvent(_goObject, _strEventName);

        if (null == pEvent || !pEvent.enabled)
        {
            return false;
        }

        pEvent.Stop();
        return true;
    }

    public static Key FirstKey<Key, Value>(Dictionary<Key, Value> dic, Key defaultVal)
    {
        foreach (var v in dic)
        {
            return v.Key;
        }

        return defaultVal;
    }

    public static Key RandomKey<Key, Value>(Dictionary<Key, Value> dic, Key defaultVal)
    {
        if (null == dic)
            return defaultVal;

        if (0 == dic.Count)
            return defaultVal;

        var keys = dic.Keys.ToList();

        return keys[Random.Range(0, dic.Count)];
    }

    public static void TestRandomTrue()
    {
        List<bool> listTrue = new List<bool>();

        float fWeight = 0.3f;

        for (int i = 0; i < 1000; ++i)
            listTrue.Add(GgUtil.RandomTrue(fWeight));

        int iTrueCount = listTrue.Count(e => e == true);
        int iTotalCount = listTrue.Count();

        float fRatio = (float)iTrueCount / (float)iTotalCount;

        GgUtil.Log("  RandomTrue(" + fWeight + "); result ratio [" + fRatio + "], true count [" + iTrueCount + "], total  count [" + iTotalCount + "]");
    }

    public static bool RandomTrue(float p)
    {
        return Random.Range(0f, 1f) <= p;
    }

    public static bool RandomFalse(float p)
    {
        return GgUtil.RandomTrue(1f - p);
    }

    public static T RandomW<T>(List<T> values, List<float> weights)
    {
        if (null == values || 0 == values.Count)
            return default(T);

        if (null == weights || 0 == weights.Count)
        {
            return RandomN(values);
        }

        List<float> subsums = new List<float>(weights.Count);

        float sum = weights.Aggregate(0.0f, (acc, f) =>
        {
            acc += f;
            subsums.Add(acc);

            return acc;
        });

        float r = Random.Range(0f, sum);

        int i = subsums.FindIndex(f => r < f || f == sum);

        return values[i];
    }

    public static T RandomOneW<T>(List<T> values, List<float> weights)
    {
        if (null == values || 0 == values.Count)
            return default(T);

        if (null == weights || 0 == weights.Count)
            return RandomN(values);

        float fAllWeight = 0.0f;
        foreach (float val in weights)
        {
            fAllWeight += val;
        }

        if (0.0f == fAllWeight)
            return default(T);

        List<T> listFilteredValues = new List<T>();
        List<float> listFilteredWeights = new List<float>();

        for (int i = 0; i < weights.Count; ++i)
        {
            if (0.0f == weights[i])
                continue;

            listFilteredValues.Add(values[i]);
            listFilteredWeights.Add(weights[i] / fAllWeight);
        }

        return GgUtil.RandomW<T>(listFilteredValues, listFilteredWeights);
    }

    public static T RandomN<T>(List<T> values)
    {
        if (null == values || 0 == values.Count)
            return default(T);

        int index = (int)Random.Range(0, (float)values.Count);

        if (index == values.Count)
            index = values.Count - 1;

        return values[index];
    }

    public static int RandomRange(int _iMin, int _iMax)
    {
        if (_iMin == _iMax)
            return _iMin;

        return Random.Range(_iMin, _iMax + 1);
    }

    public static int RandomRangeForContainerIndex(int _iMin, int _iMax)
    {
        if (_iMin == _iMax)
            return _iMin;

        return Random.Range(_iMin, _iMax);
    }

    public static float RandomRange(float _fMin, float _fMax)
    {
        if (_fMin == _fMax)
            return _fMin;

        return Random.Range(_fMin, _fMax);
    }

    public static Vector3 RandomVector(float fMin, float fMax)
    {
        return GgUtil.RandomVector(fMin, fMax, fMin, fMax, fMin, fMax);
    }

    public static Vector3 RandomVector(float fMinX, float fMaxX, float fMinY, float fMaxY, float fMinZ, float fMaxZ)
    {
        return new Vector3(GgUtil.RandomRange(fMinX, fMaxX), GgUtil.RandomRange(fMinY, fMaxY), GgUtil.RandomRange(fMinZ, fMaxZ));
    }

    public static List<int> RandomIndex(int _iCount)
    {
        List<int> listIndex = new List<int>();
        List<int> listCandidate = new List<int>();

        for (int i = 0; i < _iCount; ++i)
            listCandidate.Add(i);

        while (0 < listCandidate.Count)
        {
            int i = Random.Range(0, listCandidate.Count);

            listIndex.Add(listCandidate[i]);

            listCandidate.RemoveAt(i);
        }

        return listIndex;
    }

    public static void PollingToEvent(float prev, Func<float> getter, Action<float, float> onChange)
    {
        var now = getter();

        if (prev != now)
            onChange(prev, now);
    }

    public static string GetGUID()
    {
        return Guid.NewGuid().ToString();
    }

    public static string GetDeviceUUID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string GetDeviceType()
    {
        return SystemInfo.deviceType.ToString();
    }

    public static bool IsExpiration(string _strExpirationTime)
    {
        GetNowTicks();

        int result = _strExpirationTime.CompareTo(GetNowTicks());

        //ExpirationTime이 NowTicks보다 최신 시간이면 1, NowTicks가 ExpirationTime보다 최신 시간이면 -1, 같으면 0
        if (result != 1)
        {
            return true;
        }

        return false;
    }

    public static string GetNowTicks()
    {
        return DateTime.Now.Ticks.ToString();
    }

    public static string GetNextExpirationTime()
    {
        DateTime now = DateTime.Now;

        DateTime expirationTime = new DateTime(now.Year, now.Month, now.Day, 4, 0, 0);

        expirationTime = expirationTime.AddDays(1);

        return expirationTime.Ticks.ToString();
    }

    public static string GetNowUniversalTime()
    {
        DateTime now = DateTime.Now;

        now = now.ToUniversalTime();

        return now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string GetNowYearMonthDay()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    public static void CheckMissingComponent()
    {
        UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        for (int i = 0; i < objects.Length; i++)
        {
            GameObject gameObject = objects[i] as GameObject;
            if (null == gameObject)
                continue;

            Component[] components = gameObject.GetComponents<Component>();

            for (int j = 0; j < components.Length; j++)
            {
                if (null == components[j])
                    GgUtil.LogError("MissingComponent!!(GameObject{0})", objects[i].name);
            }
        }
    }

    public static void EditorPauseOfToggle(bool bToggle)
    {
    }

    public static void ContainsDictionary<TKey, TValue>(Dictionary<TKey, TValue> dicContainer, TKey tKey)
    {
        if (false == dicContainer.ContainsKey(tKey))
        {
            dicContainer[tKey] = default(TValue);
        }
    }

    public static bool IsNull<T>(T value)
    {
        if (EqualityComparer<T>.Default.Equals(value, default(T)))
        {
            return true;
        }
        return false;
    }

    public static void Assert(bool condition)
    {
        if (false == condition)
            throw new System.Exception();

        return;
    }

    public static void Assert(bool condition, string log)
    {
        if (false == condition)
        {
            UnityEngine.Debug.Log(log);
            throw new System.Exception();
        }

        return;
    }

    public static void Assert(bool condition, string strMessage, params object[] args)
    {
        if (false == condition)
        {
            UnityEngine.Debug.Log(string.Format(strMessage, args));
            throw new System.Exception();
        }

        return;
    }

    public static void Verify(bool condition)
    {
    }

    public static void Verify(bool condition, string log)
    {
        if (false == condition)
        {
            UnityEngine.Debug.Log(log);
        }

        return;
    }

    public static void Verify(bool condition, string strMessage, params object[] args)
    {
        if (false == condition)
        {
            UnityEngine.Debug.Log(GgUtil.Format(strMessage, args));
        }

        return;
    }

    public static void Search(string strPath, Action<FileInfo> pCallBack)
    {
        var cDirInfomation = new DirectoryInfo(strPath);

        GgUtil.SearchFiles(cDirInfomation, pCallBack);
        GgUtil.SearchDirs(cDirInfomation, pCallBack);
    }

    private static void SearchDirs(DirectoryInfo pDirInfo, Action<FileInfo> pCallBack)
    {
        foreach (var oDirInfo in pDirInfo.GetDirectories())
        {
            GgUtil.SearchFiles(oDirInfo, pCallBack);
            GgUtil.SearchDirs(oDirInfo, pCallBack);
        }
    }

    private static void SearchFiles(DirectoryInfo pDirInfo, Action<FileInfo> pCallBack)
    {
        foreach (var oFileInfo in pDirInfo.GetFiles())
            pCallBack(oFileInfo);
    }

    public static string Encrypt(string toEncrypt, string key)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        var rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        byte[] resultArray = rDel.CreateEncryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decrypt(string toDecrypt, string key)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        var rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        byte[] resultArray = rDel.CreateDecryptor().TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    public static void Activate(GameObject _goTarget, bool _bActive)
    {
        if (null != _goTarget)
            _goTarget.SetActive(_bActive);
    }

    public static void ActivateCollider(BoxCollider _collider, bool _bActive)
    {
        if (null != _collider)
            _collider.enabled = _bActive;
    }

    public static void StartTweenScale(GameObject _goTarget)
    {
        TweenScale pTweenScale = _goTarget.GetComponent<TweenScale>();

        if (null != pTweenScale)
        {
            pTweenScale.ResetToBeginning();
            pTweenScale.PlayForward();
        }
    }

    private static System.Diagnostics.Stopwatch m_cStopwatch = new System.Diagnostics.Stopwatch();

    public static void StartStopWatch()
    {
        m_cStopwatch.Reset();
        m_cStopwatch.Start();
    }

    public static TimeSpan StopStopWatch()
    {
        m_cStopwatch.Stop();
        return m_cStopwatch.Elapsed;
    }

    public static void SetUISpriteNameInAtlasSets(ref UISprite _sprite, string _name, ref UIAtlas[] sets)
    {
        if (null == sets)
            return;

        if (null == _sprite.atlas || false == _sprite.atlas.GetListOfSprites().Contains(_name))
        {
            foreach (var set in sets)
            {
                if (null == set)
                    continue;

                if (false == set.GetListOfSprites().Contains(_name))
                    continue;

                _sprite.atlas = set;
                _sprite.spriteName = _name;

                return;
            }
        }

        _sprite.spriteName = _name;
    }

    public static void ClearDelegateSubscribers<T>(ref T eventDelegate) where T : System.Delegate
    {
        if (0 < eventDelegate.GetInvocationList().Length)
        {
            foreach (var sub in eventDelegate.GetInvocationList())
            {
                eventDelegate = (T)Delegate.Remove(eventDelegate, sub);
            }
        }
    }

    public static bool GetUIPrefab<T>(ref T gameObj, string szPath, GameObject trParent)
        where T : MonoBehaviour
    {
        return false;
    }

    public static bool GetUIPrefab(ref GameObject gameObj, string szPath, GameObject trParent)
    {
        return false;
    }

    public static string GetStringOnlyKorean(string _strText)
    {
        return Regex.Replace(_strText, @"[^가-힣]", "");
    }

    public static string GetStringOnlyEnglish(string _strText)
    {
        return Regex.Replace(_strText, @"[^a-zA-Z]", "");
    }

    public static bool IsValidString(string _strText)
    {
        string pattern = @"^[a-zA-Z0-9가-힣]*$";

        return Regex.IsMatch(_strText, pattern);
    }

    public static List<string> StringSplit(string origin, string delimiter)
    {
        List<string> stringList = new List<string>();
        int oldPos = 0;

        while (true)
        {
            int pos = origin.IndexOf(delimiter, oldPos);

            if (-1 == pos)
            {
                pos = origin.Length - oldPos;
                stringList.Add(origin.Substring(oldPos, pos));
                break;
            }

            stringList.Add(origin.Substring(oldPos, pos - oldPos));
            oldPos = pos + delimiter.Length;
        }

        return stringList;
    }

    public static byte[] GetBytes(string bitString)
    {
        // Creates a array with the size of bitString(64) divide 8
        byte[] bytes = Enumerable.Range(0, bitString.Length / 8).Select(
                                                               pos =>
                                                               Convert.ToByte(
                                                                              bitString.Substring(
                                                                                                 pos * 8, 8),
                                                                        2)).ToArray(); // Conver to 2 base interger

        //Reverse the array to make the correct little endian array
        List<byte> list = new List<byte>();

        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            list.Add(bytes[i]);
        }

        return list.ToArray();
    }

    public static string ToBitString(BitArray bits)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = bits.Count - 1; i >= 0; i--)
        {
            char c = bits[i] ? '1' : '0';
            sb.Append(c);
        }

        return sb.ToString();
    }

    public static NetworkReachability GetInternetReachability()
    {
        return Application.internetReachability;
    }

    public static string GetInternetReachability_String()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable: return m_strOffline;
            case NetworkReachability.ReachableViaCarrierDataNetwork: return m_str3G;
            case NetworkReachability.ReachableViaLocalAreaNetwork: return m_strWifi;
            default: break;
        }

        return string.Empty;
    }

    public static void PlayMovie(string _strMovieName, FullScreenMovieControlMode _eControlMode = FullScreenMovieControlMode.CancelOnInput)
    {
        Handheld.PlayFullScreenMovie(string.Format("Movie/{0}", _strMovieName), Color.black, _eControlMode, FullScreenMovieScalingMode.AspectFill);
    }

    public static void OpenURL(string _strURL)
    {
        Application.OpenURL(_strURL);
    }

    public static void OpenAppLink(string _strURL)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            OpenAppLinkAndroid(_strURL);
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            OpenAppLinkIOS(_strURL);
            return;
        }

		OpenURL(_strURL);
    }

    private static void OpenAppLinkIOS(string url)

	{
#if UNITY_IOS
		Application.OpenURL (url);
#endif
	}

	private static void OpenAppLinkAndroid(string url)
	{
#if UNITY_ANDROID
		int pos = url.IndexOf("com.");
		
		if(pos == -1)
		{
			OpenURL (url);
			return;
		}
		
		string packageName = url.Substring(pos);
		
		using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using(AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using(AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
		{
	        AndroidJavaObject launchIntent = null;
	        try 
            {
	            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
	        } 
            catch (Exception) 
            {
	        }
	        
	        if (launchIntent == null)
				Application.OpenURL("market://details?id=" + packageName);
	        else
	        	currentActivity.Call("startActivity", launchIntent);
		}
#endif
    }

    public static bool PossibleInternet()
    {
        string html = GetHtmlFromUri("http://google.com");

        if (html == String.Empty)
        {
            return false;
        }
        else if (!html.Contains("schema.org/WebPage"))
        {
            return true;
        }
        else
        {
            return true;
        }
    }

    private static string GetHtmlFromUri(string resource)
    {
        Uri uri = new Uri(resource);

        string html = string.Empty;

        var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
        httpWebRequest.Timeout = 2000;

        try
        {
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                if (((int)httpWebResponse.StatusCode < 299) && ((int)httpWebResponse.StatusCode >= 200))
                {
                    using (TextReader reader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        char[] cs = new char[80];
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return "";
        }
        return html;
    }

    public static string GetNumberDot(ulong number, uint dotPos = 1000)
    {
        StringBuilder numString = new StringBuilder();

        if (dotPos != 0)
        {
            ulong mul = dotPos;
            int width = (mul - 1).ToString().Length;

            do
            {
                ulong part = number % mul;
                number /= mul;
                numString.Insert(0, number != 0 ? part.ToString().PadLeft(width, '0') : part.ToString());

                if (number != 0)
                    numString.Insert(0, ".");

            } while (number != 0);
        }

        return numString.ToString();
    }

    public static string GetADIDAsync()
    {
        Application.RequestAdvertisingIdentifierAsync(
            delegate (string advertisingId, bool trackingEnabled, string error)
            {
            });

        return string.Empty;
    }

    public static string Base64Encoding(string encodingStr, Encoding encoding = null)
    {
        if (encoding == null)
        {
            encoding = Encoding.UTF8;
        }

        return Convert.ToBase64String(encoding.GetBytes(encodingStr));
    }

    public static string Base64Decoding(string decodingStr, Encoding encoding = null)
    {
        if (encoding == null)
        {
            encoding = Encoding.UTF8;
        }

        return encoding.GetString(Convert.FromBase64String(decodingStr));
    }

    public static bool IsValidEmail(string _strEmail)
    {
        return Regex.IsMatch(_strEmail, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }

    public static string GetSystemString(eSystemStringType _eSystemStringType)
    {
        SystemStringTable cTable = SGT.Table.GetTable<SystemStringTable>();

        if (null == cTable)
            return string.Empty;

        return cTable.GetString(_eSystemStringType);
    }

    public static string GetSystemString(eLanguage _eLanguage, eSystemStringType _eSystemStringType)
    {
        SystemStringTable cTable = SGT.Table.GetTable<SystemStringTable>();

        if (null == cTable)
            return string.Empty;

        return cTable.GetString(_eLanguage, _eSystemStringType);
    }


    readonly static string m_strOffline = "Offline";
    readonly static string m_str3G = "3G";
    readonly static string m_strWifi = "WiFi";
}
