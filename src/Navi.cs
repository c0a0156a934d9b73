/*
 * Finds routes across a graph of navigation points built from level parameters, and shifts route
 * points sideways. ChangeNaviLevel builds the source points, and Reset deep-clones them into a
 * working list. Searches read the working list, and GetFastRoute raises its link costs when a cost
 * rate is given. GetRouteRandom starts at the working point nearest a position and cycles the
 * destination through the point indices. Every 100th call it rebuilds the working list, so added
 * costs do not build up forever. Each search reuses the same two fixed buffers held in fields.
 */
using UnityEngine;
using System.Collections.Generic;


public class Navi : Singleton<Navi> 
{
    /// <summary>
    /// Per-point search state indexed by point index: Empty is not yet reached, Visit has a
    /// tentative cost and predecessor, and Decided has been expanded.
    /// </summary>
    public struct SearchWork
    {
        public enum Status
        {
            Empty = 0,
            Visit,
            Decided,
        }
        public const int INVALID_POINT = -1;
        public Status status;
        public float totalCost;
        public int prevPointIndex;
    }
    /// <summary>
    /// Point indices index the work buffers directly, so a level must have at most this many
    /// points.
    /// </summary>
    const int MAX_WORK_BUF = 256;

    int mRouteSearchCount = 0;
    SearchWork[] mTmpRouteBuf = new SearchWork[MAX_WORK_BUF];
    int[] mRouteNumBuf = new int[MAX_WORK_BUF];


    List<NaviPoint> mListNaviPointSrc = new List<NaviPoint>();
    List<NaviPoint> mListNaviPoint = new List<NaviPoint>();

    public void ChangeNaviLevel(List<Soccer.Common.TownNavigationModel.Param> list)
    {
        mListNaviPointSrc.Clear();

        for (int i=0, size=list.Count; i<size; ++i)
        {
            // The list position is stored in each point so cloned route entries can be mapped back
            // to the live and source lists through their index.
            mListNaviPointSrc.Add(new NaviPoint(list[i], i));
        }

        Reset();
    }

    public void Reset()
    {
        // Rebuilding from the source list discards every cost added by GetFastRoute.
        mListNaviPoint.Clear();
        for (int i=0, size=mListNaviPointSrc.Count; i<size; ++i)
        {
            mListNaviPoint.Add( mListNaviPointSrc[i].DeepClone() );
        }
    }

    void UpdateNaviPointsCost()
    {
        foreach (NaviPoint np in mListNaviPoint)
        {
            foreach(NaviLink nl in np.paths)
            {
                // Each link cost becomes the straight-line distance between its two points.
                nl.cost = (mListNaviPoint[nl.link].pos - np.pos).magnitude;
            }
        }
    }

    public List<NaviPoint> GetRouteRandom(Vector3 currPos, float addCost = 0f)
    {
        mRouteSearchCount++;

        // The reset happens before the search, so the 100th call already sees original costs.
        if ((mRouteSearchCount % 100)==0) Reset();
        
        int i_start = GetNearNaviPointIndex(mListNaviPoint, currPos);
        // The destination cycles with the call count: with 10 points, the 23rd call targets point
        // 3.
        int i_end = mRouteSearchCount % mListNaviPointSrc.Count;

        return GetFastRoute(mListNaviPoint, i_start, i_end, addCost, 8);
    }

    /// <summary>
    /// Expands points from the start, keeping each point's cheapest known cost and predecessor,
    /// until the end point is Decided. It then walks predecessors back from the end to build the
    /// route. The result holds at most fetchCount points and begins at the start point. It is empty
    /// when start equals end or a point links to itself. Unlike the search, which uses
    /// listNaviPoint, the result clones and the cost increases always use the live list.
    /// </summary>
    public List<NaviPoint> GetFastRoute(List<NaviPoint> listNaviPoint, int startIndex, int endIndex, float addCostRate = 0f, int fetchCount = 8, int group = 0)
    {
        
        List<NaviPoint> listRoute = new List<NaviPoint>(fetchCount);
        SearchWork[] workBuf = mTmpRouteBuf;
        int[] routeNumBuf = mRouteNumBuf;
        int useCnt = 0;
        int addCnt = 0;

        {
            int i;
            // The whole buffer is cleared on every call; 100000 stands for a cost not yet reached.
            for (i = 0; i < MAX_WORK_BUF; i++)
            {
                workBuf[i].status = SearchWork.Status.Empty;
                workBuf[i].prevPointIndex = SearchWork.INVALID_POINT;
                workBuf[i].totalCost = 100000;
                routeNumBuf[i] = SearchWork.INVALID_POINT;
            }
        }

        listRoute.Clear();

        if (startIndex == endIndex)
        {
            return listRoute;
        }

        int nowPointIndex = startIndex;
        int child = 0;


        workBuf[startIndex].status = SearchWork.Status.Decided;
        workBuf[startIndex].totalCost = 0;
        workBuf[startIndex].prevPointIndex = SearchWork.INVALID_POINT;

        // A point is expanded only once it is current, so the loop ends when the end point itself
        // is expanded.
        while (workBuf[endIndex].status != SearchWork.Status.Decided)
        {
            NaviPoint np = listNaviPoint[nowPointIndex];
            int cnt = np.paths.Count;
            int i;
            //現在位置からいけるルートを計算する。
            for (i = 0; i < cnt; i++)
            {
                NaviLink nl = np.paths[i];
                child = nl.link;
                // A self-link ends the search and returns the still-empty route.
                if (nowPointIndex == child) return listRoute;

                if (group != 0)
                {
                    // With a nonzero group mask, links to points sharing no bit with it are
                    // skipped.
                    if ((listNaviPoint[child].group & group) == 0) continue;
                }

                switch (workBuf[child].status)
                {
                    case SearchWork.Status.Empty:
                        //非探査→探査済みにしてコスト計算
                        workBuf[child].status = SearchWork.Status.Visit;
                        workBuf[child].prevPointIndex = nowPointIndex;
                        workBuf[child].totalCost = workBuf[nowPointIndex].totalCost + nl.cost;
                        routeNumBuf[useCnt] = child;
                        useCnt++;
                        break;
                    case SearchWork.Status.Visit:
                        //探査済み → コスト判定して最小ならルートセーブ
                        if (workBuf[child].totalCost > (workBuf[nowPointIndex].totalCost + nl.cost))
                        {
                            workBuf[child].prevPointIndex = nowPointIndex;
                            workBuf[child].totalCost = workBuf[nowPointIndex].totalCost + nl.cost;
                        }
                        break;
                    case SearchWork.Status.Decided:
                        //確定済み → なにもしない
                        break;
                }
            }
            //次に移る
            if (workBuf[nowPointIndex].status == SearchWork.Status.Visit)
            {
                //今が訪問済みなら次は確定分岐
                workBuf[nowPointIndex].status = SearchWork.Status.Decided;
            }

            // Newly reached points are taken in discovery order, not by lowest cost, with addCnt
            // reading and useCnt writing the same queue.
            if (addCnt != useCnt)
            {
                //未探査がある場合は転送
                nowPointIndex = routeNumBuf[addCnt];
                addCnt ++;
            }
            else
            {
                //未探査転送がない場合は最大の探査ポイント検索
                int pointCount = listNaviPoint.Count;
                // With the queue drained, the first point still in Visit state by index becomes
                // current.
                for (i = 0; i < pointCount; i++)
                {
                    if (workBuf[i].status == SearchWork.Status.Visit)
                    {
                        nowPointIndex = i;
                        break;
                    }
                }
            }
        }

        {//ルート再計算
            int i = 0;
            // The queue buffer is reused to hold the path backwards: start 3, then 5, then end 9
            // gives [9,5,3], with i ending at 3.
            routeNumBuf[i] = endIndex;
            i++;
            for(; routeNumBuf[i-1] != startIndex; i++)
            {
                routeNumBuf[i] = workBuf[routeNumBuf[i - 1]].prevPointIndex;
            }
            int j;
            for (j = 0; (j < fetchCount)&&(0<i); --i, j++)
            {
                // Reading from i-1 downward adds the points in start-to-end order (3, 5, 9),
                // stopping after fetchCount points.
                listRoute.Add(mListNaviPoint[routeNumBuf[i - 1]].DeepClone());
            }

            if (0 < addCostRate)
            {
                for (i = 0; i < listRoute.Count - 1; i++)
                {
                    int currpos = listRoute[i].index;
                    int nextpos = listRoute[i + 1].index;

                    List<NaviLink> pathNow = mListNaviPoint[currpos].paths;
                    List<NaviLink> pathSrc = mListNaviPointSrc[currpos].paths;

                    int pathCount = pathNow.Count;
                    for (j = 0; j < pathCount; j++)
                    {
                        if (pathNow[j].link == nextpos)
                        {
                            // The source cost is read at the same position j, which relies on the
                            // clone keeping the link order. Each use adds rate times the original
                            // cost, so routes used often become dearer and later searches spread
                            // out.
                            pathNow[j].cost += (pathSrc[j].cost*addCostRate);
                            break;
                        }
                    }
                }
            }
        }
        return listRoute;
    }

    /// <summary>
    /// Shifts each segment of a route sideways by offset on both axes, editing the list in place.
    /// Interior points are moved twice, once per segment, and the second move uses the already
    /// shifted value.
    /// </summary>
    public static void MakeRouteOffset( List<Vector3> tarRoute, float offset = 0.3f )
	{
		if (tarRoute.Count < 2) return;

		//壁にぶつからないようにChObjOffset。
		Vector3 distance = Vector3.zero;
		Vector3 pos1, pos0;
		pos1 = Vector3.zero;
        pos0 = Vector3.zero;
		
        for (int i=0, size=tarRoute.Count-1; i<size; ++i)
		{
			distance = tarRoute[i+1] - tarRoute[i];


			pos1 = tarRoute[i+1];
            pos0 = tarRoute[i];
			// A zero component takes the else branch, so x and z always move.
			pos1.x += distance.z > 0 ? offset : -offset ;
            pos1.z += distance.x > 0 ? -offset: offset;
			pos0.x += distance.z > 0 ? offset : -offset ;
            pos0.z += distance.x > 0 ? -offset: offset ;

			tarRoute[i+1] = pos1;
			tarRoute[i] = pos0;
		}
	}

    /// <summary>
    /// Like the Vector3 overload, but only the axis across the segment's dominant direction is
    /// shifted. The shift is to +x when heading +z, and to -z when heading +x. The NaviPoint
    /// positions are edited in place.
    /// </summary>
    public static void MakeRouteOffset(List<NaviPoint> tarRoute, float offset, Vector3 centerOffset)
    {
        if (tarRoute.Count < 2) return;

        //壁にぶつからないようにChObjOffset。
        Vector3 distance = Vector3.zero;
        Vector3 pos1, pos0;
        pos1 = Vector3.zero;
        pos0 = Vector3.zero;

        for (int i = 0, size = tarRoute.Count - 1; i < size; ++i)
        {
            distance = tarRoute[i + 1].pos - tarRoute[i].pos;


            pos1 = tarRoute[i + 1].pos;
            pos0 = tarRoute[i].pos;
            if (distance.x * distance.x < distance.z * distance.z)
            {
                if (0f < distance.z)
                {
                    pos1.x += offset;
                    pos0.x += offset;
                }
                else
                {
                    pos1.x -= offset;
                    pos0.x -= offset;
                }
            }
            else
            {
                if (0f < distance.x)
                {
                    pos1.z -= offset;
                    pos0.z -= offset;
                }
                else
                {
                    pos1.z += offset;
                    pos0.z += offset;
                }
            }

            // centerOffset goes only onto the segment's far point. The next segment reads that
            // value, so every point but the first carries it.
            tarRoute[i + 1].pos = pos1 + centerOffset;
            tarRoute[i].pos = pos0;
        }
    }


    /// <summary>
    /// Returns the index of the point nearest tarPos, optionally only among points matching the
    /// group mask. Returns -1 when no point qualifies or all are 10000 or more away.
    /// </summary>
    int GetNearNaviPointIndex(List<NaviPoint> listNaviPoint, Vector3 tarPos, int group = 0 )
    {
        Vector3 distance;
        float nearcost = 10000f; // 10,000m、どう考えてもナビゲーション範囲を超えています
        float cost = 10000f;
		int no = -1;
		
        if (group == 0)
        {
            for (int i = 0; i < listNaviPoint.Count; i++)
            {
                distance = tarPos - listNaviPoint[i].pos;

                cost = distance.magnitude;

                // The strict comparison keeps the lowest index among equally near points.
                if (nearcost > cost)
                {
                    no = i;
                    nearcost = cost;
                }
            }
        }
        else
        {
            for (int i = 0; i < listNaviPoint.Count; i++)
            {
                if ((listNaviPoint[i].group & group) == 0) continue;

                distance = tarPos - listNaviPoint[i].pos;

                cost = distance.magnitude;

                if (nearcost > cost)
                {
                    no = i;
                    nearcost = cost;
                }
            }
        }
		if (no == -1)
			return -1;		
		
		return no;
    }

    public NaviPoint GetRandomNaviPoint()
    {
        // The integer Range excludes its maximum, so any point can be chosen.
        return mListNaviPoint[UnityEngine.Random.Range(0, mListNaviPoint.Count)];
    }

    //ステージごともしくはチーム移動点射出
    public NaviPoint GetRoundNaviPoint(int number)
    {
        // The modulo wraps large numbers back into the list.
        return mListNaviPoint[number % mListNaviPoint.Count];
    }


    void OnDrawGizmos()
    {
        Vector3 boxSize = new Vector3(0.2f, 0.2f, 0.2f);
        Vector3 costDirect = new Vector3(0, 0.1f, 0) ;

        foreach (NaviPoint np in mListNaviPoint)
        {
            Vector3 pos = np.pos;
            pos.y = 0.5f;

            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(pos, boxSize);
            Gizmos.color = Color.blue;
            Vector3 linkDirect = Vector3.zero;
            foreach (var e in np.paths)
            {
                Vector3 linkPos = mListNaviPoint[e.link].pos;
                {
                    
                    linkDirect = (linkPos - pos).normalized;
                    linkPos.y = 0.5f;
                    Gizmos.DrawLine(pos, linkPos);
                    linkDirect = pos + (linkDirect * 2f);
                    // A vertical tick two units along each link is drawn with a height of 0.1
                    // times its cost, which shows costs added by GetFastRoute.
                    Gizmos.DrawLine(linkDirect, linkDirect + (costDirect * e.cost));
                }
            }
        }
    }
}
