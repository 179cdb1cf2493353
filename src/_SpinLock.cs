/*
 * Lock and UnLock have empty bodies here, and the constructor only zeroes an integer field.
 */
using System.Threading;
using UnityEngine;


public class _SpinLock
{
    public _SpinLock()
    {
        singal = 0;
    }


    public void Lock()
    {
       
    }

    public void UnLock()
    {
       
    }

    int singal;

}
