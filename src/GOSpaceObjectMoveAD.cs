/*
 * Moves an object along the spots array. It appears at spots[0], hovers there for that spot's
 * hoverTime, travels to the next spot and hovers again, and is destroyed on reaching the last
 * spot. _state is 1 while hovering and 0 while moving.
 */
using System;
using UnityEngine;

public class GOSpaceObjectMoveAD : BrideRia.MonoBehaviour
{
    [Serializable]
    public class MoveSpot
    {
        public Vector3 position;
        public float moveTime = 1f;
        public float hoverTime = 3f;
    }

    public GOSpaceObjectMoveAD.MoveSpot[] spots;

    float _hoverTime;
    int _index;
    int _state = 1;

    float _speed = 1;

    public override void OnStart()
    {
        base.OnStart();
        var spot = spots[_index];
        transform.position = spot.position;
        _hoverTime = Time.time;
    }

    public void Update()
    {
        if (_state == 0)
        {
            Update_MoveToNextSpot(Time.deltaTime);
        }
        else
        {
            Update_HoverAtSpot();
        }
    }

    private void Update_MoveToNextSpot(float deltaTime)
    {
        var currentSpot = spots[_index];
        if (Vector3.Distance(transform.position, currentSpot.position) < 0.00001f)
        {
            // The last spot gets no hover; the object is destroyed on arrival.
            if (_index == spots.Length - 1)
            {
                Destroy(gameObject);
                return;
            }

            _state = 1; // hover state
            _hoverTime = Time.time;
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, currentSpot.position, deltaTime * _speed);
    }

    private void Update_HoverAtSpot()
    {
        var currentSpot = spots[_index];
        if (Time.time - _hoverTime > currentSpot.hoverTime)
        {
            _state = 0; // move state


            var nextSpot = spots[++_index];
            // Speed is chosen so the trip lasts the next spot's moveTime. For example, 4 units at
            // a moveTime of 2 moves at 2 units per second.
            _speed = Vector3.Distance(currentSpot.position, nextSpot.position) / nextSpot.moveTime;
        }
    }
}
