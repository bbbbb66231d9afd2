/*
 * On Start, hands the optional foot dust emitter to the character's MovementScript, then adds each
 * listed component to the main camera in array order.
 */
using UnityEngine;

public class LevelPlayerProperties : MonoBehaviour {

    public GameObject footEmitter;
    public GameObject character;

    public string[] cameraScripts;

    void Start()
    {
        MovementScript move = character.GetComponent<MovementScript>();
        if (footEmitter)
        {
            move.SetDust(footEmitter);
        }

        foreach (string script in cameraScripts)
        {
            Camera.mainCamera.gameObject.AddComponent(script);
        }
    }

}
