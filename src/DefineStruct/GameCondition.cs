/*
 * Holds one condition entry: its ConditionType, a Key, and an unbounded Value with an int view.
 */
using System.Numerics;

namespace DefineStruct
{
    public class GameCondition
    {
        public ConditionType ConditionType;
        public int Key;
        public BigInteger Value;

        public int IntValue
        {
            get { return (int)Value; }
        }
    }
}
