using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out fish made from FishPrefab, reusing one that is free before making a new one.
/// </summary>
public class Pool : MonoBehaviour {

    public Fish FishPrefab;

    private readonly List<Fish> _fishes = new List<Fish>();

    public Transform Ready(params object[] args) {
        Fish fish = null;
        foreach (Fish f in _fishes) {
            if (f != null && f.Free) {
                fish = f;
                break;
            }
        }
        if (fish == null) {
            fish = Instantiate(FishPrefab);
            _fishes.Add(fish);
        }
        fish.Free = false;
        return fish.Ready(args);
    }
}
