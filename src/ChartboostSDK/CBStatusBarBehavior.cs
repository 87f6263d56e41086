/*
 * Choices for how Chartboost ads treat the device status bar, numbered from zero.
 */
using UnityEngine;

namespace ChartboostSDK{
	public enum CBStatusBarBehavior {
		Ignore			    = 0,
		RespectButtons	    = 1,
		Respect  		    = 2
	};

}
