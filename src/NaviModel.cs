/*
 * Plain data for navigation points and their weighted links, filled from TownNavigationModel rows
 * and copied with DeepClone.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaviLink
{
    public int link;
    public float cost;

    public NaviLink()
    {
        link = -1;
        cost = -1;
    }

    public NaviLink(int link, float cost)
    {
        this.link = link;
        this.cost = cost;
    }

    public override string ToString()
    {
      // Produces text such as "[NaviLink]link:3cost: 1.5", with no separator before cost.
      return string.Format("[NaviLink]" + "link:" + link + "cost: " + cost);
    }
}

public class NaviPoint
{
  public int index;
  public Vector3 pos;
  public float range;
  public List<NaviLink> paths;
  public int group;
  public NaviPoint()
  {
    range = 1.0f;
    paths = new List<NaviLink>();
  }

  public NaviPoint(Soccer.Common.TownNavigationModel.Param model, int index)
  {
    this.index = index;
    // Model X and Z become the ground-plane position, and the height is always 0.
    this.pos = new Vector3(model.X, 0.0f, model.Z);
    this.range = model.Range;
    this.group = model.Group;
    this.paths = model.PathsNaviLink;
  }

  public NaviPoint DeepClone()
  {
    NaviPoint cloned = new NaviPoint();
    cloned.index = this.index;
    cloned.pos = this.pos;
    cloned.range = this.range;
    cloned.group = this.group;
    // Each link is rebuilt, so changing a clone's links leaves the source untouched; pos is a
    // struct and is copied by value.
    for (int cnt = 0, max = this.paths.Count; cnt < max; ++cnt)
    {
      NaviLink l = this.paths[cnt];
      cloned.paths.Add(new NaviLink(l.link, l.cost));
    }
    return cloned;
  }
}
