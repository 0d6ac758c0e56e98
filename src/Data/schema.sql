-- Database of the framework stand-in: one table per business class, columns named as the
-- class properties they fill. Dates are text 'yyyy-MM-dd HH:mm:ss', flags 0/1, money REAL.

CREATE TABLE Operador (ID INTEGER PRIMARY KEY, Nome TEXT NOT NULL, Senha TEXT NOT NULL);

CREATE TABLE AcessoLocal (ID INTEGER PRIMARY KEY, Nome TEXT NOT NULL);
CREATE TABLE GestaoEspaco (ID INTEGER PRIMARY KEY, Posto TEXT NOT NULL, Ordem INTEGER NOT NULL,
  TextoBotao TEXT NOT NULL, Tipo INTEGER NOT NULL, Color TEXT, refAcessoLocal INTEGER NOT NULL REFERENCES AcessoLocal);
CREATE TABLE GestaoEspacoSubLocal (ID INTEGER PRIMARY KEY, refAcessoLocal INTEGER NOT NULL REFERENCES AcessoLocal,
  Nome TEXT NOT NULL, Ordem INTEGER NOT NULL);

-- Mensalidade: the group's products are monthly fees (a booking with such a product is monthly).
CREATE TABLE ProdutoGrupo (ID INTEGER PRIMARY KEY, Nome TEXT NOT NULL, Mensalidade INTEGER NOT NULL DEFAULT 0);
CREATE TABLE Produto (ID INTEGER PRIMARY KEY, Descricao TEXT NOT NULL, refProdutoGrupo INTEGER REFERENCES ProdutoGrupo,
  Preco REAL NOT NULL, TaxaIva REAL NOT NULL);
-- The product groups a facility offers for its bookings.
CREATE TABLE AcessoLocalProdutoGrupo (refAcessoLocal INTEGER NOT NULL REFERENCES AcessoLocal,
  refProdutoGrupo INTEGER NOT NULL REFERENCES ProdutoGrupo);
-- Price per member class (Utilizador.refUtilizadorClasse); without a row the product's price counts.
CREATE TABLE ProdutoPrecoClasse (refProduto INTEGER NOT NULL REFERENCES Produto, refUtilizadorClasse INTEGER NOT NULL,
  Preco REAL NOT NULL);

CREATE TABLE UtilizadorGrupo (ID INTEGER PRIMARY KEY, Nome TEXT NOT NULL, Tipo INTEGER NOT NULL);
CREATE TABLE Turma (ID INTEGER PRIMARY KEY, refUtilizadorGrupo INTEGER NOT NULL REFERENCES UtilizadorGrupo,
  AnoNome TEXT NOT NULL, Nome TEXT NOT NULL);
CREATE TABLE Utilizador (ID INTEGER PRIMARY KEY, Processo INTEGER NOT NULL, Nome TEXT NOT NULL,
  refUtilizadorGrupo INTEGER REFERENCES UtilizadorGrupo, refTurma INTEGER REFERENCES Turma,
  EscalaoNome TEXT, refUtilizadorClasse INTEGER NOT NULL DEFAULT 0, Estado INTEGER NOT NULL DEFAULT 0,
  Suspenso INTEGER NOT NULL DEFAULT 0, Dentro INTEGER NOT NULL DEFAULT 0, Foto BLOB);
CREATE TABLE Conta (ID INTEGER PRIMARY KEY, refUtilizador INTEGER NOT NULL REFERENCES Utilizador);
CREATE TABLE Cartao (ID INTEGER PRIMARY KEY, Numero TEXT NOT NULL UNIQUE, refUtilizador INTEGER REFERENCES Utilizador,
  IsActivo INTEGER NOT NULL, Estado INTEGER NOT NULL, ValidadeActiva INTEGER NOT NULL, DataValidade TEXT);
CREATE TABLE AnoLectivo (ID INTEGER PRIMARY KEY, Nome TEXT NOT NULL, Inicio TEXT NOT NULL, Fim TEXT NOT NULL,
  Activo INTEGER NOT NULL);

-- A base booking and its sessions, the sub-spaces each session takes, and the members in them.
CREATE TABLE GestaoEspacoBase (ID INTEGER PRIMARY KEY, refAcessoLocal INTEGER NOT NULL REFERENCES AcessoLocal,
  refUtilizador INTEGER REFERENCES Utilizador, nome TEXT NOT NULL, DataI TEXT NOT NULL, DataF TEXT NOT NULL,
  refProduto INTEGER REFERENCES Produto, IsMensalidade INTEGER NOT NULL, PagamentoIndividual INTEGER NOT NULL);
CREATE TABLE GestaoEspacoHorario (ID INTEGER PRIMARY KEY, refHorarioBase INTEGER REFERENCES GestaoEspacoBase,
  refAcessoLocal INTEGER NOT NULL REFERENCES AcessoLocal, Nome TEXT NOT NULL, Data TEXT NOT NULL,
  HoraI TEXT NOT NULL, Horaf TEXT NOT NULL, Estado INTEGER NOT NULL);
CREATE TABLE GestaoEspacoHorarioLocal (ID INTEGER PRIMARY KEY,
  refGestaoEspacoHorario INTEGER NOT NULL REFERENCES GestaoEspacoHorario,
  refAcessoSubLocal INTEGER NOT NULL REFERENCES GestaoEspacoSubLocal);
CREATE TABLE GestaoEspacoPagamento (ID INTEGER PRIMARY KEY,
  refGestaoEspacoHorario INTEGER NOT NULL REFERENCES GestaoEspacoHorario,
  refUtilizador INTEGER NOT NULL REFERENCES Utilizador, refProduto INTEGER REFERENCES Produto,
  refDocumentolinha INTEGER NOT NULL DEFAULT 0, Estado INTEGER NOT NULL DEFAULT 0);
CREATE TABLE GestaoEspacoRegisto (ID INTEGER PRIMARY KEY,
  refGestaoEspacoHorario INTEGER NOT NULL REFERENCES GestaoEspacoHorario,
  refUtilizador INTEGER NOT NULL REFERENCES Utilizador, UPD TEXT NOT NULL);

-- Documents, the till (a ledger account, Plano), its movements and its closings.
CREATE TABLE Documento (ID INTEGER PRIMARY KEY, Descricao TEXT NOT NULL, Data TEXT NOT NULL, Posto TEXT NOT NULL,
  refUtilizador INTEGER REFERENCES Utilizador, refConta INTEGER REFERENCES Conta,
  refDocumentoOrigem INTEGER REFERENCES Documento, Anulado INTEGER NOT NULL DEFAULT 0);
CREATE TABLE DocumentoLinha (ID INTEGER PRIMARY KEY, refDocumento INTEGER NOT NULL REFERENCES Documento,
  Quant REAL NOT NULL, Descricao TEXT NOT NULL, PrecoComIva REAL NOT NULL, TaxaIva REAL NOT NULL);
CREATE TABLE Plano (ID INTEGER PRIMARY KEY, Codigo TEXT NOT NULL UNIQUE, Nome TEXT NOT NULL);
CREATE TABLE PlanoCC (ID INTEGER PRIMARY KEY, refPlano INTEGER NOT NULL REFERENCES Plano, Data TEXT NOT NULL,
  Descricao TEXT NOT NULL, Valor REAL NOT NULL, refDocumento INTEGER REFERENCES Documento,
  refFechoCaixa INTEGER REFERENCES FechoCaixa);
CREATE TABLE FechoCaixa (ID INTEGER PRIMARY KEY, refPlano INTEGER NOT NULL REFERENCES Plano, Data TEXT NOT NULL,
  refOperador INTEGER REFERENCES Operador, Abertura INTEGER NOT NULL, Saldo REAL NOT NULL, Diferenca REAL NOT NULL,
  Levantamento REAL NOT NULL DEFAULT 0, Posto TEXT);
CREATE TABLE FechoCaixaNumerario (ID INTEGER PRIMARY KEY, refFechoCaixa INTEGER REFERENCES FechoCaixa,
  Tipo INTEGER NOT NULL, Valor REAL NOT NULL, Quantidade INTEGER NOT NULL);
