/*
 * Hands out distinct location indices. Each call picks a random start and scans forward, then
 * wraps from zero, taking the first unused slot and marking it used. It throws once every slot is
 * taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct RandomSpawner {
    private List<bool> usedLocations;
    public List<bool> UsedLocations {
        get { return usedLocations; }
    }

    public RandomSpawner(int locationCount) {
        usedLocations = new List<bool>(locationCount);

        for(int i = 0; i < locationCount; i++) {
            usedLocations.Add(false);
        }
    }

    public int randomLocation() {
        int count = usedLocations.Count;
        // The upper bound is exclusive. With 5 slots, a start of 3, and slots 3 and 4 used, the
        // second loop returns 0. With zero slots both loops are skipped and the call throws.
        int rand = UnityEngine.Random.Range(0, count);
        for(int i = rand; i < count; i++) {
            if (!usedLocations[i]) {
                usedLocations[i] = true;
                return i;
            }
        }

        for (int i = 0; i < rand; i++) {
            if (!usedLocations[i]) {
                usedLocations[i] = true;
                return i;
            }
        }

        throw new Exception("Ran out of locations to use");
    }
}
