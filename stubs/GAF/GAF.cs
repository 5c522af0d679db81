// Stands in for the GAF animation plug-in. A clip plays named sequences (frame ranges of one
// timeline, frames numbered from 1) on the player loop at settings.targetFPS, fires the triggers
// added on a frame when that frame plays, loops or stops by its wrap mode, and raises on_stop_play
// when a sequence ends (a looping one at the end of each pass). The art asset is not here:
// `sequences` holds its ranges (the host or a test may fill it). A clip with none gets "Default" =
// frames 1..30; a name the clip does not know is added as a blank sequence of 30 frames after the
// timeline's end, and "Default" spans the timeline as it is when first asked for. A clip nobody has
// driven plays "Default" from Start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core
{
    public enum GAFWrapMode { Once, Loop, None }

    [Serializable]
    public class GAFSettings
    {
        public uint targetFPS = 30;
        public float zLayerScale = 1f;
    }

    [Serializable]
    public class GAFSequence
    {
        public string name;
        public uint startFrame, endFrame;
        public GAFSequence() { }
        public GAFSequence(string name, uint startFrame, uint endFrame) { this.name = name; this.startFrame = startFrame; this.endFrame = endFrame; }
    }

    public interface IGAFMovieClip
    {
        uint getCurrentSequenceIndex();
        string sequenceIndexToName(uint index);
    }

    public abstract class GAFBaseClip : MonoBehaviour, IGAFMovieClip
    {
        public const uint BlankSequenceFrames = 30;

        public GAFSettings settings = new GAFSettings();
        public List<GAFSequence> sequences = new List<GAFSequence>();

        public event Action<IGAFMovieClip> on_stop_play;

        [NonSerialized] Dictionary<uint, List<Action<GAFBaseClip>>> triggers = new Dictionary<uint, List<Action<GAFBaseClip>>>();
        [NonSerialized] GAFWrapMode wrap = GAFWrapMode.Loop;
        [NonSerialized] int sequence = -1;
        [NonSerialized] uint frame = 1;
        [NonSerialized] bool playing, frame_played, driven;
        [NonSerialized] float elapsed;

        public uint currentFrameNumber => frame;

        public uint getFramesCount()
        {
            if (sequences.Count == 0) sequences.Add(new GAFSequence("Default", 1, BlankSequenceFrames));
            uint end = 0;
            foreach (GAFSequence s in sequences) end = Math.Max(end, s.endFrame);
            return end;
        }

        int IndexOf(string name)
        {
            uint end = getFramesCount();
            int i = sequences.FindIndex(s => s.name == name);
            if (i >= 0) return i;
            sequences.Add(name == "Default" ? new GAFSequence(name, 1, end) : new GAFSequence(name, end + 1, end + BlankSequenceFrames));
            return sequences.Count - 1;
        }

        public void setSequence(string name, bool play = true)
        {
            driven = true;
            sequence = IndexOf(name);
            frame = sequences[sequence].startFrame;
            frame_played = false;
            elapsed = 0f;
            playing = play;
        }

        public void setAnimationWrapMode(GAFWrapMode mode) { wrap = mode; }

        public void gotoAndStop(uint frame_number)
        {
            driven = true;
            frame = frame_number;
            playing = false;
        }

        public void stop() { driven = true; playing = false; }

        public uint getCurrentSequenceIndex() => (uint)Math.Max(0, sequence);
        public string sequenceIndexToName(uint index) => index < sequences.Count ? sequences[(int)index].name : string.Empty;

        public void addTrigger(Action<GAFBaseClip> callback, uint frame_number)
        {
            if (!triggers.TryGetValue(frame_number, out var list)) triggers[frame_number] = list = new List<Action<GAFBaseClip>>();
            list.Add(callback);
        }

        public void removeTrigger(Action<GAFBaseClip> callback, uint frame_number)
        {
            if (triggers.TryGetValue(frame_number, out var list)) list.Remove(callback);
        }

        public void removeAllTriggers() { triggers.Clear(); }

        void Start()
        {
            if (!driven) setSequence("Default", true);
        }

        void Update()
        {
            if (!playing) return;
            elapsed += Time.deltaTime;
            float step = 1f / Math.Max(1u, settings.targetFPS);
            while (playing && elapsed + 1e-6f >= step)
            {
                elapsed -= step;
                Step();
            }
        }

        // One frame time: the first shows the sequence's start frame, then each advances by one.
        void Step()
        {
            GAFSequence s = sequences[sequence];
            if (!frame_played) frame_played = true;
            else if (frame < s.endFrame) frame++;
            else if (wrap == GAFWrapMode.Loop)
            {
                // a looping sequence reports the end of each pass too (the characters' attacks loop
                // and end on it); a handler that sets another sequence or stops the clip goes on from there
                int seq = sequence;
                on_stop_play?.Invoke(this);
                if (seq != sequence || !playing || !frame_played) return;
                frame = s.startFrame;
            }
            else
            {
                playing = false;
                on_stop_play?.Invoke(this);
                return;
            }
            if (triggers.TryGetValue(frame, out var list))
                foreach (Action<GAFBaseClip> t in list.ToArray()) t(this);
        }
    }
}

namespace GAF.Core
{
    public class GAFMovieClip : GAFInternal.Core.GAFBaseClip { }
}

namespace GAF.Objects
{
    // A GAF object in the scene (an effect's root); the clip that plays it is in its children.
    public class GAFObject : MonoBehaviour { }
}
