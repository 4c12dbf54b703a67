using UnityEngine;

namespace Character
{
    public class Hurt : MonoBehaviour
    {
        [Tooltip("Off once the level ends: the character can't be hurt or pulled by the ultra magnet")] public bool canBeHurt = true;

        public void endTheLevel()
        {
            canBeHurt = false;
        }
    }
}
