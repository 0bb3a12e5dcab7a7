using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Repositorio.Entidades{

     /// <summary>
	/// Mapeamento da tabela xmldocumentoeletronico do PostgreSQL
	///<para>Tabela: public.xmldocumentoeletronico </para>
	///</summary>
	[Table("xmldocumentoeletronico", Schema="public")] 
	public class xmldocumentoeletronico {
		

		///<summary>
		///Descrição do campo: grupo
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? NÃO</para>
		///</summary>	
		[Key, Column(Order=0) ] 
		[ DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int grupo {get;set;}
	
		///<summary>
		///Descrição do campo: empresa
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? NÃO</para>
		///</summary>	
		[Key, Column(Order=1) ] 
		[ DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public int empresa {get;set;}
	
		///<summary>
		///Descrição do campo: filial
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? NÃO</para>
		///</summary>	
				[Key, Column(Order=2) ] 
		[ DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]public int filial {get;set;}
	
		///<summary>
		///Descrição do campo: sequencia
		///<para>Tipo do campo no banco: bigint </para>
		///<para>Campo pode ser nulo? NÃO</para>
		///</summary>	
				[Key, Column(Order=3) ] 
		[ DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]public long sequencia {get;set;}
	
		///<summary>
		///Descrição do campo: dtinc
		///<para>Tipo do campo no banco: timestamp </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public System.DateTime? dtinc {get; set; }

		///<summary>
		///Descrição do campo: dtalt
		///<para>Tipo do campo no banco: timestamp </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public System.DateTime? dtalt {get; set; }

		///<summary>
		///Descrição do campo: tipodocumento
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public int? tipodocumento {get; set; }

		///<summary>
		///Descrição do campo: cnpjcpfcodigoemissor
		///<para>Tipo do campo no banco: varchar(20) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigoemissor {get; set; }

		///<summary>
		///Descrição do campo: versaolayout
		///<para>Tipo do campo no banco: varchar(7) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string versaolayout {get; set; }

		///<summary>
		///Descrição do campo: chaveacesso
		///<para>Tipo do campo no banco: varchar </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public string chaveacesso {get; set; }

		///<summary>
		///Descrição do campo: conteudoxml
		///<para>Tipo do campo no banco: varchar </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public string conteudoxml {get; set; }

		///<summary>
		///Descrição do campo: usuariomark
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public int? usuariomark {get; set; }

		///<summary>
		///Descrição do campo: dtcancelamento
		///<para>Tipo do campo no banco: timestamp </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public System.DateTime? dtcancelamento {get; set; }

		///<summary>
		///Descrição do campo: numeroprotocolocancelamento
		///<para>Tipo do campo no banco: bigint </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public long? numeroprotocolocancelamento {get; set; }

		///<summary>
		///Descrição do campo: motivocancelamento
		///<para>Tipo do campo no banco: varchar(250) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(250, ErrorMessage="O tamanho máximo são 250 caracteres.")]
		public string motivocancelamento {get; set; }

		///<summary>
		///Descrição do campo: tipoinclusao
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? NÃO</para>
		///</summary>	
		[Required(ErrorMessage="O campo tipoinclusao não foi definido.")]
		public int tipoinclusao {get; set; }

		///<summary>
		///Descrição do campo: operacao
		///<para>Tipo do campo no banco: smallint </para>
		///<para>Campo pode ser nulo? NÃO</para>
		///</summary>	
		[Required(ErrorMessage="O campo operacao não foi definido.")]
		public short operacao {get; set; }

		///<summary>
		///Descrição do campo: cnpjcpfcodigodestinatario
		///<para>Tipo do campo no banco: varchar(20) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(20, ErrorMessage="O tamanho máximo são 20 caracteres.")]
		public string cnpjcpfcodigodestinatario {get; set; }

		///<summary>
		///Descrição do campo: razaosocialdestinatario
		///<para>Tipo do campo no banco: varchar(60) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(60, ErrorMessage="O tamanho máximo são 60 caracteres.")]
		public string razaosocialdestinatario {get; set; }

		///<summary>
		///Descrição do campo: ufdestinatario
		///<para>Tipo do campo no banco: varchar(3) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(3, ErrorMessage="O tamanho máximo são 3 caracteres.")]
		public string ufdestinatario {get; set; }

		///<summary>
		///Descrição do campo: ufentrega
		///<para>Tipo do campo no banco: varchar(3) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(3, ErrorMessage="O tamanho máximo são 3 caracteres.")]
		public string ufentrega {get; set; }

		///<summary>
		///Descrição do campo: veiculo
		///<para>Tipo do campo no banco: varchar(7) </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		[StringLength(7, ErrorMessage="O tamanho máximo são 7 caracteres.")]
		public string veiculo {get; set; }

		///<summary>
		///Descrição do campo: cfop
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public int? cfop {get; set; }

		///<summary>
		///Descrição do campo: serie
		///<para>Tipo do campo no banco: varchar </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public string serie {get; set; }

		///<summary>
		///Descrição do campo: dataemissao
		///<para>Tipo do campo no banco: timestamp </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public System.DateTime? dataemissao {get; set; }

		///<summary>
		///Descrição do campo: numerodocumento
		///<para>Tipo do campo no banco: interger </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public int? numerodocumento {get; set; }

		///<summary>
		///Descrição do campo: pesobruto
		///<para>Tipo do campo no banco: numeric </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public decimal? pesobruto {get; set; }

		///<summary>
		///Descrição do campo: pesoliquido
		///<para>Tipo do campo no banco: numeric </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public decimal? pesoliquido {get; set; }

		///<summary>
		///Descrição do campo: nossaordem
		///<para>Tipo do campo no banco: varchar </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public string nossaordem {get; set; }

		///<summary>
		///Descrição do campo: remessa
		///<para>Tipo do campo no banco: varchar </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public string remessa {get; set; }

		///<summary>
		///Descrição do campo: ot
		///<para>Tipo do campo no banco: varchar </para>
		///<para>Campo pode ser nulo? SIM</para>
		///</summary>	
		public string ot {get; set; }

		/// <summary>
		/// Construtor padrão do objeto "xmldocumentoeletronico"
		/// </summary>
		public xmldocumentoeletronico() {
		} }
}
