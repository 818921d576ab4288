// A stand-in for the host's framework (Firaxis.Framework.Trigger): the trigger interfaces that the
// plug-in calls, plain trigger classes, and a loader of trigger files (.ftsxml), whose root holds
// one element a trigger: <Sound ID="1" TrackID="1" Event="Attack$1"/>, StopSound, Effect (Event,
// Bone), Transfer (RefID) and Action (ActionCodeValue).
using System;
using System.Collections.Generic;
using System.Xml;
using Firaxis.Framework.Granny.Trigger;

namespace Firaxis.Framework.Trigger
{
    public interface ITrigger : IUniqueID
    {
        int TrackID { get; }
    }

    public interface ITriggerSound
    {
        string Event { get; }
    }

    public interface ITriggerEffect
    {
        string Event { get; }
        string Bone { get; }
    }

    public interface ITransferTrigger
    {
        int RefID { get; }
    }

    public interface ITriggerAction
    {
        int ActionCodeValue { get; }
    }

    public class TriggerList : List<ITrigger>
    {
        public ITrigger Find(int id)
        {
            return Find(trigger => trigger.ID == id);
        }
    }

    public interface ITriggerSystem
    {
        TriggerList Triggers { get; }
    }

    public class TriggerItem : ITrigger
    {
        public int ID { get; set; }
        public int TrackID { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} (track {2})", GetType().Name, ID, TrackID);
        }
    }

    public class SoundTrigger : TriggerItem, ITriggerSound
    {
        public string Event { get; set; }
    }

    public class EffectTrigger : TriggerItem, ITriggerEffect
    {
        public string Event { get; set; }
        public string Bone { get; set; }
    }

    public class TransferTrigger : TriggerItem, ITransferTrigger
    {
        public int RefID { get; set; }
    }

    public class ActionTrigger : TriggerItem, ITriggerAction
    {
        public int ActionCodeValue { get; set; }
    }

    public class TriggerSystem : ITriggerSystem
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>
        {
            { "Sound", typeof(SoundTrigger) }, { "StopSound", typeof(GrannyTriggerStopSound) },
            { "Effect", typeof(EffectTrigger) }, { "Transfer", typeof(TransferTrigger) }, { "Action", typeof(ActionTrigger) },
        };

        public TriggerSystem()
        {
            Triggers = new TriggerList();
        }

        public TriggerList Triggers { get; private set; }

        public static ITriggerSystem Load(string path)
        {
            return XmlDoc.Load(path, root =>
            {
                TriggerSystem system = new TriggerSystem();
                foreach (XmlElement element in XmlDoc.Elements(root))
                {
                    system.Triggers.Add((ITrigger)XmlDoc.Create(element, s_types));
                }
                return system;
            });
        }
    }
}

namespace Firaxis.Framework.Granny.Trigger
{
    public class GrannyTriggerStopSound : Firaxis.Framework.Trigger.SoundTrigger
    {
    }
}
