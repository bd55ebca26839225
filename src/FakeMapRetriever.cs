/*
 * Supplies a fixed level list of 1, 2 and 3 by invoking the callback at once, on the caller's
 * thread, with no loading.
 */
using System;
using System.Collections.Generic;

public class FakeMapRetriever : MapRetriever
{
    public void GetMap(Action<LevelList> onLoaded)
    {
        onLoaded(new LevelList
        {
            Levels = new List<int>
            {
                1,
                2,
                3
            }
        });
    }
}
