// Stand-in for the Spine runtime's skeleton model (Spine: SkeletonData, Skeleton, Slot, Skin and
// the attachment types). It keeps the skeleton, slots and skins it is given; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SlotData
    {
        public string name;

        public SlotData(string name)
        {
            this.name = name;
        }
    }

    public class Slot
    {
        public SlotData data;

        public float r = 1, g = 1, b = 1, a = 1;

        public Slot(SlotData data)
        {
            this.data = data;
        }
    }

    public class SkeletonData
    {
        public List<SlotData> slots = new List<SlotData>();

        public List<Skin> skins = new List<Skin>();

        public Skin FindSkin(string skinName)
        {
            return skins.Find(skin => skin.name == skinName);
        }
    }

    public class Skeleton
    {
        public SkeletonData data;

        public List<Slot> slots = new List<Slot>();

        public Skin skin;

        public SkeletonData Data
        {
            get { return data; }
        }

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            foreach (SlotData slotData in data.slots) slots.Add(new Slot(slotData));
        }

        public void SetSkin(string skinName)
        {
            Skin found = data.FindSkin(skinName);
            if (found == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
            // This only stores the skin; the Spine runtime's SetSkin also sets each slot's
            // attachments from the new skin, or from the old one it replaces.
            skin = found;
        }

        public Slot FindSlot(string slotName)
        {
            return slots.Find(slot => slot.data.name == slotName);
        }
    }

    public class Skin
    {
        public string name;

        // Names of the attachments this skin holds, in the order they were added.
        public List<string> attachmentsName = new List<string>();

        public Skin(string name)
        {
            this.name = name;
        }
    }

    public abstract class Attachment
    {
        public string Name { get; private set; }

        protected Attachment(string name)
        {
            Name = name;
        }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }
    }

    public class MeshAttachment : Attachment
    {
        public MeshAttachment(string name) : base(name) { }
    }

    public class SkinnedMeshAttachment : Attachment
    {
        public SkinnedMeshAttachment(string name) : base(name) { }
    }

    public class BoundingBoxAttachment : Attachment
    {
        public BoundingBoxAttachment(string name) : base(name) { }
    }
}
