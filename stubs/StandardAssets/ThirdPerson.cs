// Stand-in for Unity's Standard Assets third-person characters, as this project changed them:
// the user control moves its character from the axes and Jump while its controls are on, the
// character moves its body at a run, and the AI control walks its agent to its target.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float runSpeed = 4f;
        public bool isDancing, isBuilding, isJumping;

        public void Move(Vector3 move, bool crouch, bool jump, bool shoot, bool pickUp)
        {
            isJumping = jump;
            if (move.sqrMagnitude == 0f) return;
            transform.position += move.normalized * runSpeed * Time.deltaTime;
            transform.LookAt(transform.position + move);
        }

        public void SetIsDancing(bool dancing) { isDancing = dancing; }
        public void SetIsBuilding(bool building) { isBuilding = building; }
    }

    public class ThirdPersonUserControl : MonoBehaviour
    {
        public bool controlsEnabled = true, hasWeapon, isPickingUp, canJump = true;

        void Update()
        {
            if (!controlsEnabled) return;
            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            bool jump = canJump && Input.GetButtonDown("Jump");
            if (move.sqrMagnitude > 0f || jump) GetComponent<ThirdPersonCharacter>().Move(move, false, jump, false, false);
        }

        public void EnableControls() { controlsEnabled = true; }
        public void DisableControls() { controlsEnabled = false; }
        public void SetPickUp(bool pickUp) { isPickingUp = pickUp; }
        public void SetHasWeapon(bool weapon) { hasWeapon = weapon; }
        public void DisableJumping() { canJump = false; }
    }

    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (target != null && agent != null) agent.destination = target.position;
        }
    }
}
