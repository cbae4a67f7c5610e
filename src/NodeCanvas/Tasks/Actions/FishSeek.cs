/*
 * Steers a Player agent toward a target object by setting its move direction each update, measured
 * from the agent's EatPosition, and ends with success once within keepDistance.
 */
namespace NodeCanvas.Tasks.Actions
{

    using UnityEngine;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;


    [Category("Movement/Fish")]
    public class FishSeek : ActionTask<Player>
    {

        [RequiredField]
        public BBParameter<GameObject> target;
        public BBParameter<float> keepDistance = 0.1f;

        protected override string info {
            get { return "Seek " + target; }
        }

        protected override void OnExecute() {
            // Ends at once only when strictly closer than keepDistance; exact equality is left to
            // the <= check in OnUpdate.
            if (Vector3.Distance(agent.EatPosition,target.value.transform.position) < keepDistance.value)
            {
                EndAction(true);
                return;
            }
            
        }
        protected override void OnUpdate()
        {
            if (Vector3.Distance(agent.EatPosition,target.value.transform.position) <= keepDistance.value)
            {
                // Zeroes the direction before ending so the last heading set here is cleared.
                agent.SetPlayerMoveDir(Vector3.zero);
                EndAction(true);
                return;
            }
            // Normalized to length 1, so only the heading is passed, not the distance.
            var dir = (target.value.transform.position - agent.EatPosition).normalized;
           
            agent.SetPlayerMoveDir(dir);
            
        }

        protected override void OnStop() { }

        protected override void OnPause() {
            OnStop();
        }

        public override void OnDrawGizmos()
        {
            if (target.value != null)
            {
                Gizmos.DrawWireSphere(target.value.transform.position, keepDistance.value);
            }
        }
    }
}
