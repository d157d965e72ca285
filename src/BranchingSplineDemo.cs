/*
 * Moves this object along a branching spline at 10 units per second with the up and down arrows,
 * and picks a random path at each junction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SplineDLL;

[AddComponentMenu("")]
public class BranchingSplineDemo : MonoBehaviour {
    public BranchingSpline bSpline;

    public BranchingSplineParameter bParam = new BranchingSplineParameter();

    void Update() {
        if (Input.GetKey(KeyCode.UpArrow)) {
            bSpline.Advance(bParam, Time.deltaTime * 10f, JunctionController);
        }

        if (Input.GetKey(KeyCode.DownArrow)) {
            bSpline.Advance(bParam, -Time.deltaTime * 10f, JunctionController);
        }

         transform.position = bSpline.GetPosition(bParam);
    }

    BranchingSplinePath JunctionController(BranchingSplineParameter currentParameter, List<BranchingSplinePath> possiblePaths) {
        // Random.value scaled by the path count picks an index; with three paths, a value of 0.5
        // gives index 1.
        int index = (int)(UnityEngine.Random.value * possiblePaths.Count);

        // Return the Path we wanna use
        return possiblePaths[index];
    }
}
