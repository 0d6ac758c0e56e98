-- Starting data: one desk (station RECECAO), its operator, two facilities, products, members,
-- cards, the school year, the till, and a few bookings around the week the file is made.

INSERT INTO Operador VALUES (1, 'Rececao', '1234');

INSERT INTO AcessoLocal VALUES (1, 'Pavilhão'), (2, 'Piscina');
INSERT INTO GestaoEspaco VALUES (1, 'RECECAO', 1, 'Pavilhão', 0, '#2E7D32', 1), (2, 'RECECAO', 2, 'Piscina', 0, '#1565C0', 2);
INSERT INTO GestaoEspacoSubLocal VALUES (1, 2, 'Pista 1', 1), (2, 2, 'Pista 2', 2), (3, 2, 'Pista 3', 3), (4, 2, 'Pista 4', 4);

INSERT INTO ProdutoGrupo VALUES (1, 'Aluguer de espaços', 0), (2, 'Mensalidades', 1);
INSERT INTO Produto VALUES (1, 'Aluguer pavilhão (hora)', 1, 20, 23), (2, 'Aluguer pista (hora)', 1, 8, 23),
  (3, 'Mensalidade natação', 2, 30, 23), (4, 'Mensalidade futsal', 2, 25, 23);
INSERT INTO AcessoLocalProdutoGrupo VALUES (1, 1), (1, 2), (2, 1), (2, 2);
INSERT INTO ProdutoPrecoClasse VALUES (1, 1, 15), (3, 1, 25);

INSERT INTO UtilizadorGrupo VALUES (1, 'Sócios', 0), (2, 'Escola', 1);
INSERT INTO Turma VALUES (1, 2, '5.º ano', 'A'), (2, 2, '6.º ano', 'B');
INSERT INTO Utilizador (ID, Processo, Nome, refUtilizadorGrupo, refTurma, EscalaoNome, refUtilizadorClasse, Estado, Suspenso, Dentro) VALUES
  (1, 101, 'Ana Silva', 1, NULL, 'Sénior', 0, 0, 0, 0),
  (2, 102, 'Bruno Costa', 1, NULL, 'Sénior', 0, 0, 0, 0),
  (3, 103, 'Carla Mendes', 2, 1, 'Infantil', 1, 0, 0, 0),
  (4, 103, 'Duarte Mendes', 2, 2, 'Iniciado', 1, 0, 0, 0),
  (5, 104, 'Eva Rocha', 1, NULL, 'Sénior', 0, 1, 0, 0),
  (6, 105, 'Filipe Sousa', 1, NULL, 'Júnior', 0, 0, 1, 0);
INSERT INTO Conta (ID, refUtilizador) VALUES (1, 1), (2, 2), (3, 3), (4, 4), (5, 5), (6, 6);
INSERT INTO Cartao (ID, Numero, refUtilizador, IsActivo, Estado, ValidadeActiva, DataValidade) VALUES
  (1, '1001', 1, 1, 0, 0, NULL),
  (2, '1002', 2, 1, 0, 1, '2020-01-31 00:00:00'),
  (3, '1003', 3, 0, 1, 0, NULL),
  (4, '1004', 5, 1, 0, 0, NULL),
  (5, '1005', 6, 1, 0, 0, NULL),
  (6, '1006', 4, 1, 0, 1, date('now', 'localtime', '+1 year') || ' 00:00:00');
INSERT INTO AnoLectivo VALUES (1, 'Ano letivo', date('now', 'localtime', 'start of month') || ' 00:00:00',
  date('now', 'localtime', 'start of month', '+10 months', '-1 day') || ' 00:00:00', 1);

INSERT INTO Plano VALUES (1, 'CX1', 'Caixa da receção');

-- Bookings: Monday of this week is date('now','localtime','-6 days','weekday 1').
INSERT INTO GestaoEspacoBase VALUES
  (1, 1, 1, 'Futsal Amigos', date('now', 'localtime', '-6 days', 'weekday 1', '+1 day') || ' 00:00:00',
     date('now', 'localtime', '-6 days', 'weekday 1', '+22 days') || ' 00:00:00', 1, 0, 0),
  (2, 1, 3, 'Treino Escola', date('now', 'localtime', '-6 days', 'weekday 1', '+2 days') || ' 00:00:00',
     date('now', 'localtime', '-6 days', 'weekday 1', '+23 days') || ' 00:00:00', 4, 1, 0),
  (3, 2, 1, 'Natação livre', date('now', 'localtime', '-6 days', 'weekday 1') || ' 00:00:00',
     date('now', 'localtime', '-6 days', 'weekday 1', '+21 days') || ' 00:00:00', 2, 0, 1);
WITH RECURSIVE semana(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM semana WHERE n < 3),
  base(id, local, nome, dia, hi, hf) AS (VALUES (1, 1, 'Futsal Amigos', 1, '19:00:00', '20:00:00'),
    (2, 1, 'Treino Escola', 2, '10:00:00', '12:00:00'), (3, 2, 'Natação livre', 0, '18:00:00', '19:00:00'))
INSERT INTO GestaoEspacoHorario (refHorarioBase, refAcessoLocal, Nome, Data, HoraI, Horaf, Estado)
  SELECT id, local, nome, d || ' 00:00:00', d || ' ' || hi, d || ' ' || hf, 2
  FROM (SELECT base.*, n, date('now', 'localtime', '-6 days', 'weekday 1', '+' || (dia + 7 * n) || ' days') AS d FROM base, semana)
  ORDER BY id, n;
INSERT INTO GestaoEspacoHorarioLocal (refGestaoEspacoHorario, refAcessoSubLocal)
  SELECT h.ID, s.ID FROM GestaoEspacoHorario h, GestaoEspacoSubLocal s WHERE h.refHorarioBase = 3 AND s.ID IN (1, 2);
INSERT INTO GestaoEspacoPagamento (refGestaoEspacoHorario, refUtilizador, refProduto)
  SELECT h.ID, u.ID, CASE h.refHorarioBase WHEN 2 THEN 4 ELSE NULL END
  FROM GestaoEspacoHorario h, Utilizador u
  WHERE (h.refHorarioBase = 1 AND u.ID IN (1, 2)) OR (h.refHorarioBase = 2 AND u.ID IN (3, 4)) OR (h.refHorarioBase = 3 AND u.ID = 1);
