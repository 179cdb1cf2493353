/*
 * Base for input filters: it holds the filter type and the owning input controller, Tick returns
 * true by default, and Cam reads Camera.main on each access.
 */
using UnityEngine;

public abstract class ECInputFilter { // 输入过滤器
  public e_InputFilter_Type Type;  // 类型
  public ECInputCtrl Ctrl;
  public ECInputFilter(e_InputFilter_Type eType, ECInputCtrl ctrl) {
    Type = eType;
    Ctrl = ctrl;
  }

  public Camera Cam {
    get { return Camera.main; }
  }

  public virtual bool Tick(float fDeltaTime) {
    return true;
  }
}
