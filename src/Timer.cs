/*
 * Wall-clock stopwatch read from DateTime.Now; it starts when created and restarts with Reset.
 */
using UnityEngine;
using System;

public class Timer {
	private DateTime startTime;	
	public Timer() {
		Reset();
	}
	
	public void Reset() {
		startTime = System.DateTime.Now;
	}
	
	public float ElapsedSeconds() {
		
		TimeSpan elapsed = System.DateTime.Now.Subtract(startTime);
		// One tick is 100 nanoseconds, so 10,000,000 ticks make one second.
		return elapsed.Ticks / 10000000.0f;
	
	}
	
	public long ElapsedTicks() {
		
		TimeSpan elapsed = System.DateTime.Now.Subtract(startTime);
		return elapsed.Ticks;
		
	}
}
