namespace QuabeLor.Sige3.GestorEspacos.Properties {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente.
    // Com a opção /str do comando, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache utilizada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuabeLor.Sige3.GestorEspacos.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    
        internal static System.Drawing.Icon add_pagar1 {
            get {
                object obj = ResourceManager.GetObject("add_pagar1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon alterar_horario1 {
            get {
                object obj = ResourceManager.GetObject("alterar_horario1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon books {
            get {
                object obj = ResourceManager.GetObject("books", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon btn_MsgCancel {
            get {
                object obj = ResourceManager.GetObject("btn_MsgCancel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon btn_MsgNo {
            get {
                object obj = ResourceManager.GetObject("btn_MsgNo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon btn_MsgShutdown {
            get {
                object obj = ResourceManager.GetObject("btn_MsgShutdown", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon btn_MsgWindows {
            get {
                object obj = ResourceManager.GetObject("btn_MsgWindows", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon btn_MsgYes {
            get {
                object obj = ResourceManager.GetObject("btn_MsgYes", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon cancelar_horario1 {
            get {
                object obj = ResourceManager.GetObject("cancelar_horario1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ContaChoose_SMS {
            get {
                object obj = ResourceManager.GetObject("ContaChoose_SMS", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon destinatario {
            get {
                object obj = ResourceManager.GetObject("destinatario", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon dias1 {
            get {
                object obj = ResourceManager.GetObject("dias1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon document_plain {
            get {
                object obj = ResourceManager.GetObject("document_plain", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon document_view {
            get {
                object obj = ResourceManager.GetObject("document_view", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon EntradaProdutos {
            get {
                object obj = ResourceManager.GetObject("EntradaProdutos", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon entregar {
            get {
                object obj = ResourceManager.GetObject("entregar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon entregar_todos {
            get {
                object obj = ResourceManager.GetObject("entregar_todos", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon fato {
            get {
                object obj = ResourceManager.GetObject("fato", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap fundo_cal {
            get {
                object obj = ResourceManager.GetObject("fundo_cal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon GEST_ESPACOS {
            get {
                object obj = ResourceManager.GetObject("GEST_ESPACOS", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon hoje1 {
            get {
                object obj = ResourceManager.GetObject("hoje1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon horario1 {
            get {
                object obj = ResourceManager.GetObject("horario1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_abrir_gaveta {
            get {
                object obj = ResourceManager.GetObject("icon_abrir_gaveta", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_abrir_gaveta1 {
            get {
                object obj = ResourceManager.GetObject("icon_abrir_gaveta1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_acesso {
            get {
                object obj = ResourceManager.GetObject("icon_acesso", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_Avancar_blue {
            get {
                object obj = ResourceManager.GetObject("icon_Avancar_blue", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_back {
            get {
                object obj = ResourceManager.GetObject("icon_back", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_Baixo_blue {
            get {
                object obj = ResourceManager.GetObject("icon_Baixo_blue", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_cartao {
            get {
                object obj = ResourceManager.GetObject("icon_cartao", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_cima_blue {
            get {
                object obj = ResourceManager.GetObject("icon_cima_blue", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_configurar {
            get {
                object obj = ResourceManager.GetObject("icon_configurar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_empty {
            get {
                object obj = ResourceManager.GetObject("icon_empty", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_esgotado {
            get {
                object obj = ResourceManager.GetObject("icon_esgotado", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_horario {
            get {
                object obj = ResourceManager.GetObject("icon_horario", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_imprimir {
            get {
                object obj = ResourceManager.GetObject("icon_imprimir", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_imprimir1 {
            get {
                object obj = ResourceManager.GetObject("icon_imprimir1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_indisponivel {
            get {
                object obj = ResourceManager.GetObject("icon_indisponivel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_listagem_Z {
            get {
                object obj = ResourceManager.GetObject("icon_listagem_Z", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_locked {
            get {
                object obj = ResourceManager.GetObject("icon_locked", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_movimentos {
            get {
                object obj = ResourceManager.GetObject("icon_movimentos", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_movimentos1 {
            get {
                object obj = ResourceManager.GetObject("icon_movimentos1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_msg_fecho {
            get {
                object obj = ResourceManager.GetObject("icon_msg_fecho", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_ok {
            get {
                object obj = ResourceManager.GetObject("icon_ok", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_recuar_blue {
            get {
                object obj = ResourceManager.GetObject("icon_recuar_blue", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_refeicao {
            get {
                object obj = ResourceManager.GetObject("icon_refeicao", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_retorno_saldo {
            get {
                object obj = ResourceManager.GetObject("icon_retorno_saldo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_retorno_saldo1 {
            get {
                object obj = ResourceManager.GetObject("icon_retorno_saldo1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_retorno_troco {
            get {
                object obj = ResourceManager.GetObject("icon_retorno_troco", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_Seta_baixo {
            get {
                object obj = ResourceManager.GetObject("icon_Seta_baixo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_Seta_cima {
            get {
                object obj = ResourceManager.GetObject("icon_Seta_cima", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_seta_direita {
            get {
                object obj = ResourceManager.GetObject("icon_seta_direita", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_Seta_esquerda {
            get {
                object obj = ResourceManager.GetObject("icon_Seta_esquerda", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_utilizadores_pesquisa {
            get {
                object obj = ResourceManager.GetObject("icon_utilizadores_pesquisa", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon icon_venda_directa {
            get {
                object obj = ResourceManager.GetObject("icon_venda_directa", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IconAlterarQuantidade {
            get {
                object obj = ResourceManager.GetObject("IconAlterarQuantidade", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IconDocumento {
            get {
                object obj = ResourceManager.GetObject("IconDocumento", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IconMoney {
            get {
                object obj = ResourceManager.GetObject("IconMoney", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IconSair {
            get {
                object obj = ResourceManager.GetObject("IconSair", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IconVendaDirecta {
            get {
                object obj = ResourceManager.GetObject("IconVendaDirecta", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap left {
            get {
                object obj = ResourceManager.GetObject("left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon LivroEntrega {
            get {
                object obj = ResourceManager.GetObject("LivroEntrega", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LivrosAdd {
            get {
                object obj = ResourceManager.GetObject("LivrosAdd", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LivrosDel {
            get {
                object obj = ResourceManager.GetObject("LivrosDel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Logout {
            get {
                object obj = ResourceManager.GetObject("Logout", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon minimizar {
            get {
                object obj = ResourceManager.GetObject("minimizar", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon money2 {
            get {
                object obj = ResourceManager.GetObject("money2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon money21 {
            get {
                object obj = ResourceManager.GetObject("money21", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon money22 {
            get {
                object obj = ResourceManager.GetObject("money22", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon money23 {
            get {
                object obj = ResourceManager.GetObject("money23", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Multibanco {
            get {
                object obj = ResourceManager.GetObject("Multibanco", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon package {
            get {
                object obj = ResourceManager.GetObject("package", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon pagar1 {
            get {
                object obj = ResourceManager.GetObject("pagar1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PanelRightBack_gestao_espacos {
            get {
                object obj = ResourceManager.GetObject("PanelRightBack_gestao_espacos", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POS_paginas_barra {
            get {
                object obj = ResourceManager.GetObject("POS_paginas_barra", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSBotaoDefault {
            get {
                object obj = ResourceManager.GetObject("POSBotaoDefault", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSButtonLightBlue {
            get {
                object obj = ResourceManager.GetObject("POSButtonLightBlue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSPageTitleBG {
            get {
                object obj = ResourceManager.GetObject("POSPageTitleBG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSScrollDown90 {
            get {
                object obj = ResourceManager.GetObject("POSScrollDown90", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap POSScrollLeft {
            get {
                object obj = ResourceManager.GetObject("POSScrollLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSScrollLeft75 {
            get {
                object obj = ResourceManager.GetObject("POSScrollLeft75", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSScrollRight {
            get {
                object obj = ResourceManager.GetObject("POSScrollRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSScrollRight75 {
            get {
                object obj = ResourceManager.GetObject("POSScrollRight75", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap POSScrollUp90 {
            get {
                object obj = ResourceManager.GetObject("POSScrollUp90", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon rem_pagar1 {
            get {
                object obj = ResourceManager.GetObject("rem_pagar1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon requisicoes {
            get {
                object obj = ResourceManager.GetObject("requisicoes", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon requisicoes_pendentes {
            get {
                object obj = ResourceManager.GetObject("requisicoes_pendentes", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon seta_baixo {
            get {
                object obj = ResourceManager.GetObject("seta_baixo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon sms {
            get {
                object obj = ResourceManager.GetObject("sms", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap top_cal {
            get {
                object obj = ResourceManager.GetObject("top_cal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
