using System;
using System.Collections.Generic;

namespace XLua
{
    /// <summary>
    /// The bridge a hotfix patch sets on a class's __Hotfix0_ fields, with the generated entry points the
    /// patched methods call. No patch is ever set (hotfix off): the fields stay null and these are not reached.
    /// </summary>
    public class DelegateBridge
    {
        private DelegateBridge()
        {
        }

        public void __Gen_Delegate_Imp10(object p0)
        {
            throw new NotSupportedException("hotfix off");
        }

        public void __Gen_Delegate_Imp65(object p0, object p1)
        {
            throw new NotSupportedException("hotfix off");
        }

        public void __Gen_Delegate_Imp99(object p0, bool p1)
        {
            throw new NotSupportedException("hotfix off");
        }

        public int __Gen_Delegate_Imp112(object p0, object p1, object p2)
        {
            throw new NotSupportedException("hotfix off");
        }

        public bool __Gen_Delegate_Imp217(object p0, string p1, int p2)
        {
            throw new NotSupportedException("hotfix off");
        }

        public List<NewBoardData> __Gen_Delegate_Imp218(object p0)
        {
            throw new NotSupportedException("hotfix off");
        }

        public List<NewActorTypeData> __Gen_Delegate_Imp219(object p0)
        {
            throw new NotSupportedException("hotfix off");
        }
    }
}
