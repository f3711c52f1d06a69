/*
 * Hands out generated puzzles per GameMode, keeping one generator Base and one list of finished
 * copies for each mode. peuple serves a request from that mode's list when it has one, otherwise
 * queues the request in topeuple and points prio at its mode. jaifini takes back a generator that
 * has produced a result: it serves the oldest queued request of its mode, or stores a copy and
 * restarts or parks the generator. The schedule coroutine advances the prio generator in larger
 * steps, or else each busy generator in turn. Start builds both arrays, so peuple needs it to have
 * run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseSpawner : MonoBehaviour {
    public static BaseSpawner instance;

    private List<Base>[] stack;
    private Base[] generateurs;
    private List<Base> topeuple;
    private int prio;

	/// <summary>
	/// A ready copy is taken from the front of its mode's list, converted to b's difficulty, and
	/// its result and empty are copied into b. The generator is then restarted if idle, so the list
	/// refills.
	/// </summary>
	public void peuple(Base b) {
        if (topeuple == null) {
            topeuple = new List<Base>();
        }
        if (stack[(int)b.mode].Count > 0) {
            Base r = stack[(int)b.mode][0];
            stack[(int)b.mode].RemoveAt(0);
            r.toDifficulty(b.difficulty);
            b.result = r.result;
            b.empty = r.empty;
            if (generateurs[(int)b.mode].task == null) {
                generateurs[(int)b.mode].AddTaskGenerate();
            }
        } else {
            // With nothing ready, b waits here and prio switches to its mode. A later request
            // overwrites prio with its own mode.
            topeuple.Add(b);
            prio = (int)(b.mode);
            if (generateurs[prio].task == null) {
                generateurs[prio].AddTaskGenerate();
            }
        }
	} 

    void Start() {
	    instance = this;
	    DontDestroyOnLoad(this);
        if (topeuple == null) {
            topeuple = new List<Base>();
        }
        prio = -1;
        generateurs = new Base[(int)GameMode.Length];
        // One slot per GameMode value cast to int. A mode whose value is Length or more would
        // index past both arrays.
        stack = new List<Base>[(int)GameMode.Length];
        for (int i = 0; i < generateurs.Length;++i) {
            generateurs[i] = new Base((GameMode)i, this);
            generateurs[i].AddTaskGenerate();
            stack[i] = new List<Base>();
        }
        StartCoroutine(schedule());
    }

    /// <summary>
    /// hadEmpty decides below whether b's output is worth storing when nobody is waiting.
    /// </summary>
    public void jaifini(Base b) {
        bool hadEmpty = b.empty!=null;
        // Requests are served oldest first. The one served gets b's fields and is then converted
        // to its own difficulty.
        for (int i = 0; i < topeuple.Count; ++i) {
            if (b.mode == topeuple[i].mode) {
                topeuple[i].result = b.result;
                topeuple[i].empty = b.empty;
                topeuple[i].s = b.s;
                topeuple[i].toDifficulty(topeuple[i].difficulty);
                topeuple.RemoveAt(i);
                // Gives b fresh futures, so the request just served keeps the ones it took.
                new Base(b);
                b.AddTaskGenerate();
                // Priority moves to the mode of the next oldest request, or -1 when the queue is
                // empty.
                prio = topeuple.Count == 0 ? -1 : (int)(topeuple[0].mode);
                return;
            }
        }
        if (hadEmpty) {
            stack[(int)b.mode].Add(new Base(b));
        }
        // The generator refills until two copies are stored. For example, going from 0 to 1 stored
        // copy it generates again; at 2 it waits and gives up priority if it held it.
        int bn = stack[(int)b.mode].Count;
        if (bn < 2) {
            b.AddTaskGenerate();
        } else {
            b.AddTaskWait();
            if (prio == (int)(b.mode)) {
                prio = -1;
            }
        }
    }


    /// <summary>
    /// Runs forever, one step per frame. When priority is set, only that generator advances.
    /// Otherwise the coroutine yields once, then steps each generator whose task is set, yielding
    /// after each. It stops the sweep as soon as peuple sets a priority.
    /// </summary>
    IEnumerator schedule() {

	    while (true) {
    		if (prio != -1) {
                Base generator = generateurs[prio];
                generator.result.steplen = 15;
                generator.empty.steplen = 15;
                bool next = generateurs[prio].step.MoveNext();
    			yield return next;
    		} else {
                yield return false;
    		    for(int i = 0;i < generateurs.Length;++i) {
    	    		if (prio != -1) break;
                    Base generator = generateurs[i];
                    generator.result.steplen = 1;
                    generator.empty.steplen = 1;
                    if (generateurs[i].task != null) {
                        bool next = generateurs[i].step.MoveNext();
                        // Once a step has set a priority, no extra frame is spent; the check above
                        // breaks out on the next pass.
                        if (prio == -1) yield return next;
                    }
                }
            }
        }
	}
}
