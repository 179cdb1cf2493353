/*
 * Immutable record of one expansion pack, with its id, name, url and md5 fixed by the constructor.
 */
using UnityEngine;
using LitJson;
public struct ExpansionPackInfo
{
  public readonly string id;
  public readonly string name;
  public readonly string url;
  public readonly string md5;

  public ExpansionPackInfo(string id, string name, string url, string md5)
  {
    this.id = id;
    this.name = name;
    this.url = url;
    this.md5 = md5;
  }
}
