/*
 * Concrete subclass that adds no members to MatchUniformModelAbstract and inherits everything.
 */
using UnityEngine;

namespace Soccer.Common
{
	public class MatchUniformModel : MatchUniformModelAbstract
	{
	}
}
