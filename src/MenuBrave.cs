/*
 * Cancel behaves like confirm, through InputEnter with false as its second argument.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuBrave : Menu
{
    /// <summary>
    /// キャンセルすると、決定を押したのと同じことをする。キャンセルメソッドがない
    /// </summary>
    /// <param name="current"></param>
    /// <returns></returns>
    protected override IEnumerator InputCancel(MenuRoot current)
    {
        yield return this.InputEnter(current,false);
    }
}
