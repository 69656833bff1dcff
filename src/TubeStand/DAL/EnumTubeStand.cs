/*
 * Lists eight Int32-backed members with no explicit values, so they are numbered by declaration
 * order, from Name as 0 to Col as 7.
 */
using System;

namespace IxraLin.TubeStand.DAL
{
	public enum EnumTubeStand : Int32
	{
        Name,
        CollVolume,
        Volume,
        Count,
        Diameter,
        Height,
        Row,
        Col
	}
}
