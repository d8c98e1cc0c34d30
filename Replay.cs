/*
 * Plays back the events held by a RecordGameplay recorder against real time, feeding player
 * movement events to a GhostMode. StartReplay and ResumeReplay set the replay clock and start
 * RunReplay. RunReplay waits until each event's time is reached, looks up the next event of the
 * same action type and passes the pair to ApplyAction, giving the ghost a start and an end pose.
 * PauseReplay stores the elapsed time so ResumeReplay can shift the clock back by it, and clearing
 * viewingReplay ends the running loop at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Replay : MonoBehaviour {

    ///The data we saved about the ReplayData.
    public RecordGameplay recorder;
	
	public GhostMode ghostMode;
	
    ///What time it is as of now.
    private float timeLinePoint;
    ///Debug mode?
    private bool showDebug;
    
    ///Do we view the replay?
    private bool viewingReplay;
    ///When did it start to view the replay?
    private float replayStarted;
    ///Paused at?
    private float pausedAt;
    
	
    void Start()
    {
    }
    

    public void StartReplay()
    {
        viewingReplay = true;
		if ( ghostMode != null )
			ghostMode.play = true;
        replayStarted = Time.realtimeSinceStartup;
        StartCoroutine(RunReplay());
    }


    public void ResumeReplay()
    {
        viewingReplay = true;
		if ( ghostMode != null )
			ghostMode.play = true;
        // Example: paused at 12 s, replayStarted becomes now minus 12, so GetReplayTime continues
        // from 12.
        replayStarted = Time.realtimeSinceStartup - pausedAt;
        // RunReplay starts again from the first event, and events already behind the shifted clock
        // are applied in the same frame without waiting.
        StartCoroutine(RunReplay());
    }


    /// <summary>
    /// Determines whether this instance is replaying.
    /// </summary>
    public bool IsReplaying()
    {
        return viewingReplay;
    }

    /// <summary>
    /// Returns current replay time.
    /// </summary>
    private float GetReplayTime()
    {
        return Time.realtimeSinceStartup - replayStarted;
    }
    
    /// <summary>
    /// This COROUTINE CONTROLS the execution flow of the 'actions'.
    /// </summary>
    private IEnumerator RunReplay()
    {
        int i = 0;
		List<RecordedEvent> actions = recorder.GetEventsList();
        foreach (RecordedEvent action in actions)
        {
            // viewingReplay is checked every frame, so a pause or stop ends the wait.
            while (viewingReplay && action.time > GetReplayTime())
            {
                //wait next frame
                yield return 0;
            }
            if (!viewingReplay)
            {
                break;
            }
			
			RecordedEvent nextAction = GetNextAction ( action, actions );						
            ApplyAction(action, nextAction, false);			
			
            i++;
        }
        // Reached both after the last event and after a break, so ghost play is switched off
        // either way.
        StopReplay();
    }
    
    
    /// <summary>
    /// Finds curAction by reference, then returns the first later event of the same action type, or
    /// null when none follows; each lookup rescans the list from the start.
    /// </summary>
    private RecordedEvent GetNextAction ( RecordedEvent curAction, List<RecordedEvent> actions ) {
    	RecordActions curType = curAction.recordedAction;
    	bool next = false;
    	foreach ( RecordedEvent act in actions ) {
    		
    		if ( next && curType == act.recordedAction ) {
    			return act;
    		}
    				    				    			
    		if ( curAction == act) {
    			next = true;
    		}
    	}
    	
    	return null;
    	
    }

    public void StopReplay()
    {
		viewingReplay = false;
		ghostMode.play = false;
    }

    public void PauseReplay()
    {
        viewingReplay = false;
		if ( ghostMode != null )
			ghostMode.play = false;
        pausedAt = Time.realtimeSinceStartup - replayStarted;
    }

    private void ApplyAction(RecordedEvent action, RecordedEvent nextAction, bool rewind)
    {
        if (action.recordedAction == RecordActions.playerMovement)
        {        	
			if ( nextAction == null ) {
				// With no later movement event, the same pose is given as start and end, with
				// equal times.
				ghostMode.SetReplayData( Time.time, action.position, action.rotation, Time.time, action.position, action.rotation  );
			
			} else {
				
				// The segment length comes from the recorded times, e.g. events at 1.0 s and 1.25
				// s give an end time 0.25 s after Time.time.
				float nextTime = nextAction.time - action.time;
				// Rewind reverses the subtraction because the next event then lies earlier;
				// RunReplay always passes false.
				if ( rewind )
					nextTime = action.time - nextAction.time;
								
				ghostMode.SetReplayData( Time.time, action.position, action.rotation, Time.time+nextTime, nextAction.position, nextAction.rotation  );																
			}
        }
	}


	/// <summary>
	/// Mirror of GetNextAction that scans from the end, so it returns the nearest earlier event of
	/// the same type, or null.
	/// </summary>
	private RecordedEvent GetNextRewindAction ( RecordedEvent curAction, List<RecordedEvent> actions ) {
		RecordActions curType = curAction.recordedAction;
		
		bool next = false;
		for ( int i = actions.Count -1; i >= 0; i-- ) {
			
			RecordedEvent act = actions[ i ];
				    				    				    			
    		if ( next && curType == act.recordedAction ) {
    			return act;
    		}
				    				    				    			
    		if ( curAction == act) {
    			next = true;
    		}
    	}
    	
    	return null;
}
    
}
