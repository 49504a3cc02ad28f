/*
 * Holds app-wide settings and helpers as a singleton. On OnInitialize it creates the table manager
 * if none exists, takes the language from the device and sets the OS to Android, then raises
 * Initialized. It also exposes inspector-set UI sound clips played through NGUITools, encrypted
 * option saving, frame-rate and rotation switches, and Base64 round-tripping of objects through
 * BinaryFormatter.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace telvania
{
    public class GlobalManagerMELRATRA : MonoSingleton<GlobalManagerMELRATRA>
    {
        [SerializeField]
        private eOS m_eOS = eOS.Android;
        
        private bool m_bInitialized = false;

        private bool m_bUseOfflineMode = false;

        private eTableLoadType m_eTableLoadType;

        [SerializeField]
        private eLanguage m_eLanguage;

        public bool Initialized { get { return m_bInitialized; } }

        [SerializeField]
        private AudioClip m_audioClipClickButton = null;

        [SerializeField]
        private AudioClip m_audioClipLevelUpSound = null;

        [SerializeField]
        private AudioClip m_audioClipEarnCostume = null;

        [SerializeField]
        private AudioClip m_audioClipActivateSkill = null;

        private bool m_bIsSoundMute = false;

        public override void OnInitialize()
        {
            // Initialized reads false while Init runs and stays false if Init throws, so callers
            // can poll it to learn that setup completed.
            m_bInitialized = false;

            Init();

            m_bInitialized = true;
        }

        public override void OnFinalize()
        {
        }

        void Start()
        {
        }

        void Init()
        {
            //삭제 되면 안되는 오브젝트로 설정
            SetDontDestroy();

            // Language is set here and the OS just after it, and both overwrite the values
            // serialized in the inspector.
            Initialize();

            CheckOS();
        }

        void CheckOS()
        {
            // Always Android, whatever the inspector or the OS setter chose before initialisation.
            m_eOS = eOS.Android;
        }

        public bool UseOfflineMode
        {
            set { m_bUseOfflineMode = value; }
            get { return m_bUseOfflineMode; }
        }

        public eOS OS
        {
            set { m_eOS = value; }
            get { return m_eOS; }
        }

        public eTableLoadType TableLoadType
        {
            set { m_eTableLoadType = value; }
            get { return m_eTableLoadType; }
        }

        public eLanguage Language
        {
            set
            {
                m_eLanguage = value;
                // Assigning None means "follow the device": the stored value becomes the result of
                // GetSystemLanguage instead. After any set, the getter therefore returns EN or KO,
                // never None.
                if (eLanguage.None == m_eLanguage)
                {
                    m_eLanguage = GetSystemLanguage();
                }
            }
            get { return m_eLanguage; }
        }

        public AudioClip AudioClipClickButton { get { return m_audioClipClickButton; } }

        public AudioClip AudioClipLevelUp { get { return m_audioClipLevelUpSound; } }

        public AudioClip AudioClipEarnCostume { get { return m_audioClipEarnCostume; } }

        public AudioClip AudioActivateSkill { get { return m_audioClipActivateSkill; } }

        //UI사운드 출력
        public void PlayUISound(AudioClip _audioClip)
        {
            NGUITools.PlaySound(_audioClip);
        }

        //버튼 클릭 사운드
        public void PlayUISound_ClickButton()
        {
            NGUITools.PlaySound(AudioClipClickButton);
        }

        //레벨 업 
        public void PlayUISound_LevelUp()
        {
            NGUITools.PlaySound(AudioClipLevelUp);
        }

        //코스튬 획득
        public void PlayUISound_EarnCostume()
        {
            NGUITools.PlaySound(AudioClipEarnCostume);
        }

        //스킬 활성화
        public void PlayUISound_ActivateSkill()
        {
            NGUITools.PlaySound(AudioActivateSkill);
        }

        static public eLanguage GetSystemLanguage()
        {
            eLanguage eLanguage = eLanguage.EN;

            // Only Korean maps to KO; English and every other device language fall back to EN.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                {
                    eLanguage = eLanguage.EN;
                }break;
                case SystemLanguage.Korean:
                {
                    eLanguage = eLanguage.KO;
                }break;
                default:
                {
                    eLanguage = eLanguage.EN;
                }
                break;
            }

            return eLanguage;
        }

        void ResetPlayerPrefs()
        {
        }

        void Initialize()
        {
            InitSingleton();
            CheckSystemLanguage();
        }

        void InitSingleton()
        {
            if (false == TableManagerMELRATRA.Exists)
            {
                MELRATRA.Table.CreateSingleton();
            }
        }

        void CheckSystemLanguage()
        {
            m_eLanguage = GetSystemLanguage();
        }

        void SetNeverSleep()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        public void SetTargetFrameRate_OutGame()
        {
            // The out-game and in-game targets are both 60 frames per second.
            Application.targetFrameRate = 60;
        }

        public void SetTargetFrameRate_InGame()
        {
            Application.targetFrameRate = 60;
        }

        public void SaveOption(string key, int value)
        {
            // Each save writes its key and flushes at once with Save, so setting several options
            // in a row flushes once per call.
            EncryptedPlayerPrefs.SetInt(key, value);
            EncryptedPlayerPrefs.Save();
        }

        public void SaveOption(string key, float value)
        {
            EncryptedPlayerPrefs.SetFloat(key, value);
            EncryptedPlayerPrefs.Save();
        }

        public void SaveOption(string key, string value)
        {
            EncryptedPlayerPrefs.SetString(key, value);
            EncryptedPlayerPrefs.Save();
        }

        public bool IsSoundMute
        {
            set { m_bIsSoundMute = value; }

            get { return m_bIsSoundMute; }
        }

        public void EnableAutoRotation()
        {
            // Only the two landscape directions are allowed, so under AutoRotation the screen
            // turns between landscape left and right but not to portrait.
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToLandscapeLeft = true;

            Screen.orientation = ScreenOrientation.AutoRotation;
        }

        public void DisableAutoRotation()
        {
            // All four directions are switched off while the orientation stays AutoRotation.
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToLandscapeLeft = false;

            Screen.orientation = ScreenOrientation.AutoRotation;
        }

        public string ObjectToString(object _cObject)
        {
            if (_cObject == null)
            {
                return null;
            }

            // The object must be serializable for BinaryFormatter, otherwise Serialize throws. The
            // bytes are returned as Base64 text, the form StringToObject expects.
            BinaryFormatter bFormatter = new BinaryFormatter();
            MemoryStream mStream = new MemoryStream();
            bFormatter.Serialize(mStream, _cObject);

            return System.Convert.ToBase64String(mStream.GetBuffer());
        }

        public System.Object StringToObject(string _strValue)
        {
            if (string.IsNullOrEmpty(_strValue))
            {
                return null;
            }

            BinaryFormatter bFormatter = new BinaryFormatter();
            // Null or empty input gives null. Text that is not valid Base64 makes FromBase64String
            // throw FormatException before anything is deserialised.
            MemoryStream mStream = new MemoryStream(System.Convert.FromBase64String(_strValue));
            return bFormatter.Deserialize(mStream);
        }
    }
}
