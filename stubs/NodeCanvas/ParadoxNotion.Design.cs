// Stand-in for NodeCanvas's editor attributes (ParadoxNotion.Design): markers only.
using System;

namespace ParadoxNotion.Design
{
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    public class RequiredFieldAttribute : Attribute
    {
    }
}
