/*
 * Keeps one instance of each table, keyed by its type. OnInitialize registers the tables, then
 * calls Initialize and LoadDB on each in the dictionary's enumeration order. GetTable looks a
 * table up by its type.
 */
using System.Collections.Generic;

namespace telvania
{
    /// <summary>
    /// 테이블들을 관리 & 운영하는 매니저
    /// <para>테이블간 의존성을 가질때는 초기화 순서에 주의이 주의한다.</para>
    /// </summary>
    public class TableManagerMELRATRA : MonoSingleton<TableManagerMELRATRA>
    {
        public Dictionary<System.Type, BaseTable> TableList { get { return m_dicTableLists; } }

        private Dictionary<System.Type, BaseTable> m_dicTableLists = new Dictionary<System.Type, BaseTable>();

        private bool m_bIsLoaded = false;

        public override void OnInitialize()
        {
            Initialize();

            SetDontDestroy();
        }

        void Start()
        {
        }

        void Initialize()
        {
            // Each table type can be registered only once, because Dictionary.Add throws on a
            // duplicate key.
            m_dicTableLists.Add(typeof(SystemStringTable), new SystemStringTable());

            InitTable();
        }

        void InitTable()
        {
            foreach (KeyValuePair<System.Type, BaseTable> cTablePair in m_dicTableLists)
            {
                cTablePair.Value.Initialize();
                cTablePair.Value.LoadDB();
            }
        }

        //참고 https://stackoverflow.com/questions/1094831/reflection-get-generic-type-of-instance
        //https://stackoverflow.com/questions/540738/instantiate-generic-type
        public T GetTable<T>() where T : BaseTable
        {
            return GetTable(typeof(T)) as T;
        }

        public BaseTable GetTable(System.Type _cType)
        {
            // An unregistered type returns null rather than throwing, and GetTable<T> passes that
            // null through.
            if (false == m_dicTableLists.ContainsKey(_cType))
            {
                return null;
            }

            return m_dicTableLists[_cType];
        }
    }
}
