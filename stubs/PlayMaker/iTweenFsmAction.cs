// Stand-in for PlayMaker's iTweenFsmAction: the base of actions that start an iTween.
namespace HutongGames.PlayMaker
{
    public abstract class iTweenFsmAction : FsmStateAction
    {
        static int lastId;

        public string itweenType = "";
        public int itweenID = -1;

        public override void Reset()
        {
            itweenType = "";
            itweenID = -1;
        }

        // Gives this run an id.
        protected void OnEnteriTween(FsmOwnerDefault anOwner) { itweenID = ++lastId; }

        protected void OnExitiTween(FsmOwnerDefault anOwner) { }
    }
}
