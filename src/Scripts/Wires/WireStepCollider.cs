/*
 * Relays trigger and collision events from one wire-step part to its WireStepPrefabManager. Each
 * event is tagged with this part's isStart and isWire flags or its GameObject name, which the
 * manager uses to tell the start node, end node and wire apart. ExplodeWireElement forwards a part
 * name to DestroyCaller.
 */
using UnityEngine;

public class WireStepCollider : MonoBehaviour{

    [SerializeField] private WireStepPrefabManager mWireStepPrefabManager;

    [SerializeField] private bool isStart = false;
    [SerializeField] private bool isWire = false;
    
    void OnTriggerEnter(Collider other){
        mWireStepPrefabManager.OnTriggerIN(other, isStart, isWire);
    }

    void OnTriggerExit(Collider other){
        mWireStepPrefabManager.OnTriggerOUT(other, isStart, isWire);
    }

    void OnCollisionEnter(Collision collision){
        mWireStepPrefabManager.OnCollision(collision, gameObject.name);
    }

    public void ExplodeWireElement(string ElementName){
        mWireStepPrefabManager.DestroyCaller(ElementName);
    }
}
