/*
 * A switch that toggles its linked doors each time the avatar's trigger leaves it, and stops
 * working after any physical collision. Each toggle flips isOpen, calls OpenDoor or CloseDoor on
 * every door in DoorsList for the list type, and plays the sound at a higher pitch for opening
 * than for closing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorSwitchManager : MonoBehaviour
{
    //COMPONENTI
    [SerializeField]
    private DoorSwitchType mDoorSwitchType;
    [SerializeField]
    private DoorGroup mDoorGroup;
    [SerializeField]
    private List<DoorObjectManager> DoorsList;
    
    [SerializeField]
    private bool isOpen = false;
    /// <summary>
    /// Cleared by a collision and never set back in this code, so the switch stays dead afterwards.
    /// </summary>
    bool isFunctional = true;

    [SerializeField]
    private GameObject GeometryContainer;
    [SerializeField]
    private AudioSource mOpenSound1;


    private void Start() {
        InitMe();
    }

    private void InitMe() {
        SetupSwitch();
    }

    void SetupSwitch() {
    }

    void SwitchToggle() {
        if (isOpen) { 
            CloseSwitch(); 
        } else { 
            OpenSwitch(); 
        }
        SetupSwitch();
    }

    void OpenSwitch() {
        // For a type that matches neither case, only the state and the sound change.
        switch (mDoorSwitchType) {
            case DoorSwitchType.OpenListOfDoors :
                OpenListOfDoors();
                break;
            case DoorSwitchType.OpenGroupOfDoors :
                OpenDoorsGroup();
                break;
        }
        isOpen = true;
        // The open pitch is 0.9–1.1 and the close pitch is 0.7–0.9, so the two sounds can be told
        // apart.
        mOpenSound1.pitch = Random.Range(0.9f, 1.1f);
        mOpenSound1.Play();
    }
    void CloseSwitch() {
        switch (mDoorSwitchType) {
            case DoorSwitchType.OpenListOfDoors :
                CloseListOfDoors();
                break;
            case DoorSwitchType.OpenGroupOfDoors :
                CloseDoorsGroup();
                break;
        }
        isOpen = false;
        mOpenSound1.pitch = Random.Range(0.7f, 0.9f);
        mOpenSound1.Play();
    }

    void OpenListOfDoors() {
        // Each door runs on its own, with its own startDelay and duration.
        foreach (DoorObjectManager LinkedDoor in DoorsList) {
            LinkedDoor.OpenDoor();
        }
    }

    void CloseListOfDoors() {
        foreach (DoorObjectManager LinkedDoor in DoorsList) {
            LinkedDoor.CloseDoor();
        }
    }

    void OpenDoorsGroup() {
    }

    void CloseDoorsGroup() {
    }

    private void OnCollisionEnter(Collision collision) {
        // Any collision counts, whatever the other object is.
        isFunctional = false;
        ExplodeMe();
    }

    private void ExplodeMe() {
        HideGeometry();
    }

    private void HideGeometry() {
        // Only the geometry is hidden. This object and its trigger stay active, but isFunctional
        // blocks any further toggling.
        GeometryContainer.SetActive(false);
    }

    /// <summary> OnTriggerExit is called when the Collider other has stopped touching the trigger. </summary>
	/// <param name="other">The other Collider involved in this collision.</param>
	void OnTriggerExit(Collider other) {
        if (!isFunctional) return;
        // The exact GameObject name is compared. Acting on exit rather than on enter gives one
        // toggle for each pass through the trigger.
        if (other.name == "AvatarVolumeTrigger" ) {
            SwitchToggle();
        }
		
	}

}
