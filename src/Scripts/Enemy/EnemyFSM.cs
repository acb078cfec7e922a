/*
 * Enemy state machine whose override table for FSM is empty, so no State gets an enemy-specific
 * class here.
 */
using System.Collections.Generic;

namespace BoatNS
{
    public class EnemyFSM : FSM
    {
        static Dictionary<State, System.Type> ExtendStateDict = new Dictionary<State, System.Type>()
        { };

        public EnemyFSM(Enemy owner) : base(owner) { }

        protected override Dictionary<State, System.Type> extendStateDict => ExtendStateDict;
    }
}
