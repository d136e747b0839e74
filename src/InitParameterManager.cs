/*
 * Turns a SpecialCommand into a ClassJob or Race by finding the first list entry whose command
 * matches and casting its list index to the enum, so each list must be in the same order as its
 * enum. With no match the method returns false and leaves the ref value unchanged; with duplicate
 * commands, the earliest entry wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitParameterManager : MonoBehaviour
{
    public List<ClassParameter> ClassParameters = new List<ClassParameter>();    
    public List<RaceParameter> RaceParameters = new List<RaceParameter>();
    
    public bool GetClassJob(SpecialCommand command,ref ClassJob job)
    {
        var r = false;
        for (var i = 0; i < ClassParameters.Count; i++)
        {
            if (command == ClassParameters[i].ClassCommand)
            {
                r = true;
                job = (ClassJob)i;
                break;
            }
        }
        return r;
    }
    
    public bool GetRace(SpecialCommand command,ref Race race)
    {
        var r = false;
        for (var i = 0; i < RaceParameters.Count; i++)
        {
            if (command == RaceParameters[i].RaceCommand)
            {
                r = true;
                race = (Race)i;
                break;
            }
        }
        return r;
    }
}
