/*
 * Holds a callback together with an integer step count.
 */
using System;

public class DelayedAction {
    public Action action;
    public int steps;

    public DelayedAction( Action action, int steps ) {
        this.action = action;
        this.steps = steps;
    }
}
