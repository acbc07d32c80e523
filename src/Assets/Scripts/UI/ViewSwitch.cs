/*
 * Switches to the configured view through GameController.Current when its key goes down, or when
 * ChangeView is called directly.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    class ViewSwitch : MonoBehaviour
    {
        public GameController.Views View;
        public KeyCode Key;

        void Update()
        {
            if (Input.GetKeyDown(Key))
            {
                ChangeView();
            }
        }
        public void ChangeView()
        {
            GameController.Current.SetView(View);
        }
    }
}
