/*
 * Declares one editor form class per external-system type. Each is a subclass of frmExtSystGeneric
 * whose only member is a constructor that passes the ExtSyst record and the FilialView list
 * unchanged to the base constructor. No subclass adds fields, overrides or checks of its own, so
 * the screen, its validation and its saving are all decided in frmExtSystGeneric. A change there
 * reaches every type listed here at once.
 */
using System.Collections.Generic;
using data.fiscal.io;

namespace manager.fiscal.io.frmExtSys
{
    // The editor of each external-system type (clsManGeral.funcGetExtSystParam): the generic one.
    public class frmExtSystDomFisc : frmExtSystGeneric { public frmExtSystDomFisc(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    /// <summary>
    /// Like every class below, this constructor does not check its arguments. A null ExtSyst or
    /// branch list goes on to the base constructor as is, and what happens then depends on
    /// frmExtSystGeneric.
    /// </summary>
    public class frmExtSystSapBOne : frmExtSystGeneric { public frmExtSystSapBOne(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystUniSysAgro : frmExtSystGeneric { public frmExtSystUniSysAgro(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystProtheus : frmExtSystGeneric { public frmExtSystProtheus(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystRmSystem : frmExtSystGeneric { public frmExtSystRmSystem(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystAlterData : frmExtSystGeneric { public frmExtSystAlterData(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystKsAgro : frmExtSystGeneric { public frmExtSystKsAgro(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystAuditorNet : frmExtSystGeneric { public frmExtSystAuditorNet(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystEcoSis : frmExtSystGeneric { public frmExtSystEcoSis(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystRodoPar : frmExtSystGeneric { public frmExtSystRodoPar(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystInforLn : frmExtSystGeneric { public frmExtSystInforLn(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    /// <summary>
    /// Giving one type its own behaviour means adding members to its subclass here, and the other
    /// types keep the shared editor untouched.
    /// </summary>
    public class frmExtSystAgrotis : frmExtSystGeneric { public frmExtSystAgrotis(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystVersa : frmExtSystGeneric { public frmExtSystVersa(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystStarsoft : frmExtSystGeneric { public frmExtSystStarsoft(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystQuestor : frmExtSystGeneric { public frmExtSystQuestor(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystSSplus : frmExtSystGeneric { public frmExtSystSSplus(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    /// <summary>
    /// The base constructor runs before this constructor's empty body, so everything
    /// frmExtSystGeneric sets up is already done when construction of the subclass finishes.
    /// </summary>
    public class frmExtSystWSGE : frmExtSystGeneric { public frmExtSystWSGE(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystGenesis : frmExtSystGeneric { public frmExtSystGenesis(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystLinxApollo : frmExtSystGeneric { public frmExtSystLinxApollo(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystAgroGestao : frmExtSystGeneric { public frmExtSystAgroGestao(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystSCIUnico : frmExtSystGeneric { public frmExtSystSCIUnico(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystVistoSistCallisto : frmExtSystGeneric { public frmExtSystVistoSistCallisto(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSystErpSisab : frmExtSystGeneric { public frmExtSystErpSisab(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    public class frmExtSyst90Compor : frmExtSystGeneric { public frmExtSyst90Compor(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    /// <summary>
    /// This class also has no members beyond the constructor, so it shows exactly the generic
    /// editor.
    /// </summary>
    public class frmExtSystSqlQueryParam : frmExtSystGeneric { public frmExtSystSqlQueryParam(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
    /// <summary>
    /// The list ends here. A new external-system type gets its editor by adding one more line of
    /// the same shape, deriving from frmExtSystGeneric and forwarding both arguments.
    /// </summary>
    public class frmExtSystTotvsWinthor : frmExtSystGeneric { public frmExtSystTotvsWinthor(ExtSyst pclsExtSyst, List<FilialView> pFilialList) : base(pclsExtSyst, pFilialList) { } }
}
