/*
 * Tutorial data as a value type; when default-constructed, both lists are null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public struct TutorData
{
	public List<int> BoostersDisabled;
	public List<TutorStep> Steps;
}
