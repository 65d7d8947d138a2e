/*
 * Card direction request whose result is reached through an address, not a field.
 */
using System;

public struct ST_AVIWRAPPERIP_DETECTCARDDORECTOIN
{   
    public int nEnable;             //指示该功能有无使能                         
    public IntPtr enCardDirectionOut;   //计算完成之身份证方向  
};     //身份证简易检测结构体别名
