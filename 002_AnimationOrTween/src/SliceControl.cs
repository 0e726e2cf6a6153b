/*
 * Invokes the OnSlice callback when a press on this object is released, ignoring the initial
 * press-down.
 */
using System;
using UnityEngine;

public class SliceControl : MonoBehaviour
{
    public System.Action OnSlice;

	
	private void OnPress(bool flag)
	{
	    if (flag)
	        return;
	    
        if (null != OnSlice)    
            OnSlice();

	}	
	
}
