/*
 * Shows the player's goo count in a text field. It subscribes to the goo-changed event in Awake
 * and unsubscribes when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
    public Text GooLevelValue;

    public static HUDController Current { get; private set; }

    private void Awake() {
        Init();
    }

    void Init() {
        Current = this;

        EventManager.SubscribeGooLevelChanged(SetGooCount);
    }

    private void OnDestroy() {
        // Unsubscribing keeps the event from calling SetGooCount on a destroyed HUD.
        EventManager.UnsubscribeGooLevelChanged(SetGooCount);
    }

    public void SetGooCount(int value) {
        GooLevelValue.text = value.ToString();
    }
    
}
