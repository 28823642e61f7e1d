/*
 * Controls one wire step made of a start node, a wire and an end node. The parts are hidden on
 * Awake, shown when a VisibilityTrigger-tagged object enters this object and hidden when it
 * leaves. Part colliders report through WireStepCollider. Collecting a node shrinks it and the
 * wire to zero, disables their colliders, awards stars through GameController and places a "+n"
 * contextual label. A collider named VolumeCollectTrigger entering a node awards 2; the avatar
 * leaving a node awards 1 with a light haptic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WireStepPrefabManager : MonoBehaviour{

    [SerializeField] private GameObject CubeNodeStart;
    [SerializeField] private GameObject CubeWire;
    [SerializeField] private GameObject CubeNodeEnd;

    /// <summary>
    /// InitWire reads isStartNode to decide whether the start node is shown; the curve code sets
    /// these flags after instantiating the prefab.
    /// </summary>
    public bool isStartNode = false;
    public bool isEndNode = false;

    /// <summary>
    /// Set just before each collect coroutine starts so that the label type matches the event:
    /// PwrUP for the collect volume and GemsValue for the avatar.
    /// </summary>
    InGameContextualItemType ContextCollectType;

    void Awake()
    {
        // Flags are cleared on Awake, so values stored on the prefab never carry over and a
        // spawner must set them after Instantiate.
        isStartNode = false;
        isEndNode = false;
        HideGeometry();
    }


    public void InitWire(){

        // Only the first step of a curve sets isStartNode, so every other step shows just its wire
        // and end node. A part that was collected and is later shown again keeps its zero scale
        // and disabled collider.
        if (isStartNode == true){
            CubeNodeStart.SetActive(true);
        }else{
            CubeNodeStart.SetActive(false);
        }



        CubeWire.SetActive(true);
        CubeNodeEnd.SetActive(true);
    }


    void HideGeometry(){

        CubeNodeStart.SetActive(false);
        CubeWire.SetActive(false);
        CubeNodeEnd.SetActive(false);
    }

    IEnumerator CollectCubeNodeStart(int gemsToCollect = 1){

        InGameContextualInfoManager.current.PlaceContextualItem(ContextCollectType, "+" + gemsToCollect.ToString(), CubeNodeStart.transform.position, null);

        // The start node and the wire shrink and lose their colliders right away, so the same part
        // cannot trigger a second collection.
        CubeNodeStart.transform.DOScale(0, 0.1f);

        CubeNodeStart.GetComponent<Collider>().enabled = false;

        GameController.current.CollectStars(gemsToCollect);

        CubeWire.transform.DOScale(0, 0.1f);
        CubeWire.GetComponent<Collider>().enabled = false;

        yield return null;
    }

    IEnumerator CollectCubeNodeEnd(int gemsToCollect = 1){

        InGameContextualInfoManager.current.PlaceContextualItem(ContextCollectType, "+" + gemsToCollect.ToString(), CubeNodeEnd.transform.position, null);

        CubeWire.transform.DOScale(0, 0.1f);
        CubeWire.GetComponent<Collider>().enabled = false;

        // The end node waits 0.1 seconds, the length of the wire's shrink, before it shrinks
        // itself and awards stars.
        yield return new WaitForSeconds(0.1f);

        CubeNodeEnd.transform.DOScale(0, 0.1f);

        CubeNodeEnd.GetComponent<Collider>().enabled = false;

        GameController.current.CollectStars(gemsToCollect);



        yield return null;
    }

    public void OnTriggerIN(Collider other, bool isStart, bool isWire){
        
        // The collect volume is matched by GameObject name, while the avatar checks below match by
        // tag.
        if (other.name == "VolumeCollectTrigger"){

            mSoundsManager.current.PlayAppSound("wireStepCollision");

            ContextCollectType = InGameContextualItemType.PwrUP;

            if (isStart){
                StartCoroutine(CollectCubeNodeStart(2));
            }else if (!isStart && !isWire){
                StartCoroutine(CollectCubeNodeEnd(2));
            }
        }
    }

    public void OnTriggerOUT(Collider other, bool isStart, bool isWire){
        
        // Avatar collection happens when the avatar leaves a part, not when it enters.
        if (other.CompareTag("AvatarVolumeTrigger")){


            mSoundsManager.current.PlayAppSound("wireStepCollision");

            ContextCollectType = InGameContextualItemType.GemsValue;

            if (isStart){

                StartCoroutine(CollectCubeNodeStart(1));
                HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactLight);

            }else if (!isStart && !isWire){

                StartCoroutine(CollectCubeNodeEnd(1));
                HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactLight);
            }
        }
    }

    public void OnCollision(Collision mCollision, string CallerName){
        
        // Collisions from the avatar only play the sound and collect nothing.
        if (mCollision.collider.CompareTag("AvatarVolumeTrigger")){

            mSoundsManager.current.PlayAppSound("wireStepCollision");

        }

    }

    public void DestroyCaller(string CallerName){
        
        // Names must match the part GameObject names exactly. Removing either node also removes
        // the wire, and any other name changes no part but still vibrates if haptics are on.
        if (CallerName == "CubeNodeStart"){
            CubeNodeStart.SetActive(false);
            CubeWire.SetActive(false);
        }else if (CallerName == "CubeNodeEnd"){
            CubeNodeEnd.SetActive(false);
            CubeWire.SetActive(false);
        }else if (CallerName == "CubeWire"){
            CubeWire.SetActive(false);
        }

        if (AppSettingsGeneralManager.current.HapticFeedback){
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Visibility comes from Unity's trigger messages to this object and is matched by tag; each
    /// entry reapplies InitWire's start-node rule.
    /// </summary>
    void OnTriggerEnter(Collider other){

        if (other.CompareTag("VisibilityTrigger")){
            InitWire();
        }
    }

    void OnTriggerExit(Collider other){

        if (other.CompareTag("VisibilityTrigger")){
            HideGeometry();
        }
    }
}
