/*
 * Records tutorial progress as a base tutorial number plus one nullable flag per screen or
 * feature. Each read-only property returns its field unchanged. Because the flags are
 * Nullable<bool>, a flag can be unset (null), false or true, and callers must handle all three.
 * Nothing here sets the fields, so they hold only what deserialization or direct field writes put
 * there.
 */
using System;

namespace Soccer.Common {
  public class UserTutorialModel : BaseModel {
    [Serializable]
    public class Param : BaseParam {
      /// <summary>
      /// The only non-nullable value here; it defaults to 0 when not set.
      /// </summary>
      public int BaseTutorialNumber { get { return this.btn; } }
      /// <summary>
      /// A null result is distinct from false, so a test such as == true treats null and false
      /// alike, while GetValueOrDefault() maps null to false.
      /// </summary>
      public Nullable<bool> isTownTop            { get { return this.itt; } }
      public Nullable<bool> isHelperTop          { get { return this.iht; } }
      public Nullable<bool> isStamenStatus       { get { return this.iss; } }
      public Nullable<bool> isStamenCoach        { get { return this.isc; } }
      public Nullable<bool> isStamenTactics      { get { return this.ist; } }
      public Nullable<bool> isStamenStadium      { get { return this.iss0; } }
      public Nullable<bool> isStamenFormation    { get { return this.isf; } }
      public Nullable<bool> isStamenAutoOrganize { get { return this.isao; } }
      public Nullable<bool> isStamenTraining     { get { return this.ist0; } }
      public Nullable<bool> isStamenTrainingWindow { get { return this.istw; } }
      public Nullable<bool> isStamenPlayerList   { get { return this.ispl; } }
      public Nullable<bool> isStamenPlayerSell   { get { return this.isps; } }
      public Nullable<bool> isLeagueTop          { get { return this.iltp; } }
      public Nullable<bool> isLeagueVersus       { get { return this.ilvs; } }
      public Nullable<bool> isLeagueClose        { get { return this.ilcl; } }
      public Nullable<bool> isBaseballDeck       { get { return this.ibd; } }
      public Nullable<bool> isAwakenOpen         { get { return this.iao; } }
      public Nullable<bool> isAwakenSet          { get { return this.ias; } }
      public Nullable<bool> isAwakenOpen2        { get { return this.iao2; } }

      /// <summary>
      /// Short names collide for some flags, so a digit suffix separates them: iss is
      /// isStamenStatus but iss0 is isStamenStadium, ist is isStamenTactics but ist0 is
      /// isStamenTraining, and iao2 is isAwakenOpen2.
      /// </summary>
      public int btn; // BaseTutorialNumber
      public Nullable<bool> itt; // isTownTop
      public Nullable<bool> iht; // isHelperTop
      public Nullable<bool> iss; // isStamenStatus
      public Nullable<bool> isc; // isStamenCoach
      public Nullable<bool> ist; // isStamenTactics
      public Nullable<bool> iss0; // isStamenStadium
      public Nullable<bool> isf; // isStamenFormation
      public Nullable<bool> isao; // isStamenAutoOrganize
      public Nullable<bool> ist0; // isStamenTraining
      public Nullable<bool> istw; // isStamenTrainingWindow
      public Nullable<bool> ispl; // isStamenPlayerList
      public Nullable<bool> isps; // isStamenPlayerSell
      public Nullable<bool> iltp; // isLeagueTop
      public Nullable<bool> ilvs; // isLeagueVersus
      public Nullable<bool> ilcl; // isLeagueClose
      public Nullable<bool> ibd; // isBaseballDeck
      public Nullable<bool> iao; // isAwakenOpen
      public Nullable<bool> ias; // isAwakenSet
      public Nullable<bool> iao2; // isAwakenOpen2
    }
  }
}
