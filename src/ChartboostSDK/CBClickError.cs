/*
 * Error codes Chartboost reports when an ad click fails, numbered from zero.
 */
using UnityEngine;

namespace ChartboostSDK{
	public enum CBClickError{
		UriInvalid			= 0,
		UriUnrecognized 	= 1,
		AgeGateFailure		= 2,
		Internal			= 3
	};
}
