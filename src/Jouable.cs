/*
 * Perm holds a random ordering of 0 to n-1, built by swapping each slot with a random
 * later-or-same slot. PRand lazily creates one shared System.Random.
 */
using System;
using UnityEngine;

public class Perm
{
    int[] order;
    int n;

    public Perm(int n)
    {
        this.n = n;
        order = new int[n];
        for (int ind = 0; ind < n; ++ind) 
            order[ind] = ind;
        shuffle();
    }

    public void shuffle()
    {
        for (int ind = 0; ind < n; ++ind)
        {
            // Next is non-negative, so shuf lies in ind to n-1. With n = 3 and ind = 1, shuf is 1
            // or 2.
            int shuf = ind + (PRand.Next() % (n-ind)); // donc ca prend sur les suivants
            int swap = order[ind];
            order[ind] = order[shuf];
            order[shuf] = swap;
        }
    }

    public int p(int index)
    {
        return order[index];
    }

    public int Length
    {
        get
        {
            return n;
        }
    }
}


public class PRand
{
    static System.Random r;
    public static void Init()
    {
        r = new System.Random();
    }

    public static int Next()
    {
        if (r == null)
            Init();
        return r.Next();
    }
}
