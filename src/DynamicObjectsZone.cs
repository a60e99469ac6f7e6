/*
 * Tracks objects whose name contains D_ in the crates list as they enter and leave this trigger. A
 * zone counts as complete when the crates count and the cars count both equal their required
 * values. TriggerEnterEvents fires when an entry makes the zone complete. Because the tests use
 * equality, a crate beyond the required number does not fire the event again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DynamicObjectsZone : MonoBehaviour
{

    public List<GameObject> crates;
    public List<GameObject> cars;

    public int Requiredcrates;
    int currentCrates = 0;

    public int requiredCars;
    int currentCars = 0;

    [System.Serializable]
    public class TriggerEvents : UnityEvent { }

    [SerializeField]
    public TriggerEvents TriggerEnterEvents;

    [SerializeField]
    public TriggerEvents TriggerExitEvents;

    void Start()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            AddCrates(col);
        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            RemoveCrates(col);
        }
    }

    public void AddCrates(Collider col)
    {
        // List.Add accepts duplicates, so one object that enters twice is counted twice.
        crates.Add(col.gameObject);
        CheckZoneRequirements();
    }
    public void RemoveCrates(Collider col)
    {
        // A crate leaving a zone whose requirements were met fires TriggerExitEvents.
        if (crates.Count == Requiredcrates && cars.Count == requiredCars)
        {
            TriggerExitEvents.Invoke();
        }
        // The removal comes after the test, so the test sees the zone as it was before the crate
        // left. For example, with Requiredcrates 2 and requiredCars 0, the exit event fires and
        // the count then drops to 1.
        crates.Remove(col.gameObject);
    }

    public void CheckZoneRequirements()
    {
        if (crates.Count == Requiredcrates && cars.Count == requiredCars)
        {
            TriggerEnterEvents.Invoke();
        }
    }


}
