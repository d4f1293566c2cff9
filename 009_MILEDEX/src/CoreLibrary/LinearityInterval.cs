/*
 * A named linearity interval that is compared by name, so it equals another interval, or a plain
 * string, with the same Name; Normal is a shared predefined instance.
 */
using System;

namespace MILEDEX.CoreLibrary
{
    public class LinearityInterval
    {
        public string Name;

        public LinearityInterval(string name)
        {
            this.Name = name;
        }
	
	    public static LinearityInterval Normal = new LinearityInterval("Normal");

	    public override bool Equals(object obj)
	    {
		    if (obj is LinearityInterval)
			    return Name.Equals(((LinearityInterval)obj).Name);
		    else if(obj is string)
			    return Name.Equals((string)obj); 
		    else 
			    return base.Equals(obj);
	    }

	    public override int GetHashCode()
	    {
		    return base.GetHashCode();
	    }
    }


}
