/*
 * Records markers with a matching id that enter a tracked trigger, and spawns units one at a time
 * for this unit's owner. Awake builds the marker list before OnEnable subscribes, so trigger
 * events find it ready.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SummoningSpell : Action
{
    [SerializeField]
    private PhysicsEventDispatcher markerTracker;

    [SerializeField]
    private int markerId;
    public int MarkerId
    {
        get { return this.markerId; }
        set { this.markerId = value; }
    }

    [SerializeField]
    private List<string> summonKeys;

    private UnitManager unitManager;

    private UnitOwner unitOwner;

    private List<Marker> markers;

    /// <summary>
    /// True once any marker whose Id equals markerId has entered the tracker's trigger.
    /// </summary>
    public bool ReachedMarker
    {
        get
        {
            return markers.Count > 0;
        }
    }

    public void AddSummonKey(string summonKey)
    {
        this.summonKeys.Add(summonKey);
    }

    private void Awake()
    {
        GameObject gameCore = GameObject.Find("GameCore");

        if (gameCore != null)
        {
            unitManager = gameCore.GetComponent<UnitManager>();
        }

        this.markers = new List<Marker>();
        this.unitOwner = GetComponent<Unit>().UnitOwner;
    }

    private void OnEnable()
    {
        markerTracker.TriggerEnterHandler += HandleMarkerTrackerEnter;
    }

    private void OnDisable()
    {
        markerTracker.TriggerEnterHandler -= HandleMarkerTrackerEnter;
    }

    private void HandleMarkerTrackerEnter(Collider other)
    {
        // The Marker is read from the collider's attached rigidbody, so a marker needs one.
        Marker otherMarker = other.attachedRigidbody.GetComponent<Marker>();

        // The Contains check keeps a marker recorded once even if it enters repeatedly.
        if (otherMarker != null && otherMarker.Id == this.markerId && !this.markers.Contains(otherMarker))
        {
            this.markers.Add(otherMarker);
        }
    }

    private IEnumerator Summon()
    {
        // Captured once, so every unit spawns where the parent stood when the coroutine began.
        Vector3 summonPosition = transform.parent.position;

        if (unitManager != null)
        {
            foreach (string summonKey in summonKeys)
            {
                // Each unit waits 0.3 seconds first, so three keys take 0.9 seconds.
                yield return new WaitForSeconds(0.3f);

                this.unitManager.UnitSpawn(summonKey, summonPosition, this.unitOwner);
                this.unitManager.ProgressBar.AddStageEnemies(1);
            }
        }
    }
}
