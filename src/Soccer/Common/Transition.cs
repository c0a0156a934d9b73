/*
 * Declares Transition, an empty class that holds no state and has only a parameterless
 * constructor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.Common
{
	public class Transition
	{
		public Transition()
		{
		}
	}

}
