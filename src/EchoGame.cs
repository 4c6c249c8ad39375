using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One mini-game of Echo: the rounds and their note sequence, built from a GameDescription whose
/// formulas are evaluated at the difficulty (10 + Skill).
/// </summary>
public class EchoGame {
    public enum RoundType {Normal, MixEm, Reversal}

    public int startingNotes;
    public int notesToAdd;
    public int rateOfAddition;
    public int mixEms;
    public int reversals;
    public float sequenceDelay;

    private List<int> sequence = new List<int>();
    private List<RoundType> rounds = new List<RoundType>();
    private int round = 0;

    public EchoGame(EchoManager.GameDescription description, float difficulty) {
        startingNotes = Mathf.Max(1, (int)description.startingNotesFormula.Evaluate(difficulty));
        notesToAdd = Mathf.Max(0, (int)description.notesToAddFormula.Evaluate(difficulty));
        rateOfAddition = Mathf.Max(1, (int)description.rateOfAdditionFormula.Evaluate(difficulty));
        mixEms = Mathf.Max(0, (int)description.mixEmsFormula.Evaluate(difficulty));
        reversals = Mathf.Max(0, (int)description.reversalsFormula.Evaluate(difficulty));
        sequenceDelay = Mathf.Max(0.1f, description.sequenceDelayFormula.Evaluate(difficulty));
        // A first round with the starting notes, then one round per addition of rateOfAddition
        // notes; Mix'Ems and Reversals take the place of normal rounds, in random order, and when
        // they outnumber them the extra rounds repeat the full sequence.
        int count = Mathf.Max(1 + (notesToAdd + rateOfAddition - 1) / rateOfAddition, mixEms + reversals);
        for(int i=0;i<count;i++) {
            rounds.Add(i < mixEms ? RoundType.MixEm : (i < mixEms + reversals ? RoundType.Reversal : RoundType.Normal));
        }
        for(int i=count-1;i>0;i--) {
            int j = Random.Range(0, i+1);
            RoundType t = rounds[i];
            rounds[i] = rounds[j];
            rounds[j] = t;
        }
        AddNotes(startingNotes);
    }

    void AddNotes(int count) {
        // Notes are the four buttons, as in EchoManager's attract show.
        for(int i=0;i<count;i++) {
            sequence.Add(Random.Range(0, 4));
        }
    }

    public List<int> Sequence {
        get {
            return sequence;
        }
    }

    public int SequenceLength {
        get {
            return sequence.Count;
        }
    }

    public RoundType CurrentRoundDescription {
        get {
            return rounds[round];
        }
    }

    /// <summary>
    /// The index-th note the player gives; a Reversal round is repeated from the last note back.
    /// </summary>
    public bool NoteCorrect(int note, int index) {
        return note == sequence[(CurrentRoundDescription == RoundType.Reversal) ? sequence.Count-1-index : index];
    }

    /// <summary>
    /// Moves on to the next round, adding notes until startingNotes + notesToAdd; false when the
    /// mini-game is over.
    /// </summary>
    public bool NextRound() {
        round++;
        if(round >= rounds.Count) {
            return false;
        }
        AddNotes(Mathf.Min(rateOfAddition, startingNotes + notesToAdd - sequence.Count));
        return true;
    }
}
