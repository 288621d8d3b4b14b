/*
 * Reacts to GameManager.unlockObject broadcasts. When both the lock index and the level number
 * match, it can show the current tip, enable the basic-controls button, toggle a child camera's
 * mesh and switch its listed behaviours. The broadcast's state decides on or off, except that door
 * animators are always enabled.
 */
using UnityEngine;

public class LockObjectType : MonoBehaviour
{
    public bool hasDoorAnimator, hasMeshRenderer,giveBasicControls,showTip;
    public int lockIndex, levelToUseIn;
    public Behaviour[] objectsToHandle;

    
    void OnEnable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Subscription happens once, in Start, and only if a GameManager exists then. OnDisable
        // removes it, so after a disable/enable cycle this object stops receiving unlock
        // broadcasts.
        if(GameManager.Instance)
        GameManager.Instance.unlockObject += OpenObject;
    }

    void OpenObject(int index, bool state,int levelNo)
    {
        // Both checks must pass; for example, lock 2 broadcast for level 3 is ignored by a lock 2
        // object meant for level 4.
        if (index == lockIndex && levelNo == levelToUseIn)
        {
            print(this.gameObject.name);
            if (showTip)
            {
                GameManager.Instance.ShowCurrentTip();
            }

            if (GameManager.Instance && giveBasicControls)
            {
                print(giveBasicControls);
                GameManager.Instance.uiManager.ChangeBtnState("BasicControls", giveBasicControls);
            }

            // GetComponentInChildren also searches this object, and only the first CameraDetector
            // found has its renderer set to state.
            if (hasMeshRenderer && GetComponentInChildren<CameraDetector>())
            {
                print("Camera present");
                GetComponentInChildren<CameraDetector>().GetComponent<MeshRenderer>().enabled = state;
            }

            foreach (var item in objectsToHandle)
            {
            
                        // With hasDoorAnimator, every listed behaviour is enabled even when state
                        // is false; otherwise each one follows state.
                        if (hasDoorAnimator)
                        {
                            item.enabled = true;
                        }
                        else
                        {
                            item.enabled = state;
                        }
           
                    }

            
        }
    }

    private void OnDisable()
    {
        if(GameManager.Instance)
        GameManager.Instance.unlockObject -= OpenObject;
    }
}
